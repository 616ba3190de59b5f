-- The session database: one row a login, written by the login outside this program, lasttime is its last activity.
create table userlogin (
    loginid varchar(100) not null primary key,
    userid varchar(50) null,
    lasttime datetime not null
);

-- The captcha database (captcha..table in the code): the scans of the codes on the goods and the mobile number areas.
-- The scans are written by the scanning service outside this program, the areas by ccsBaseService FRMMOBILAREA.
create table smlook (
    recid int identity(1,1) primary key,
    looktel varchar(20) null,
    lookdate datetime null,
    acode varchar(50) null,
    barcode varchar(50) null,
    product_id varchar(30) null,
    onecompany_id varchar(20) null,
    twocompany_id varchar(20) null,
    selectway nvarchar(10) null,
    winning int default 0,
    RedPoint int default 0,
    ifErr bit default 0,
    relook bit default 0,
    ifprize bit default 0
);
create table mobilarea (
    recid int identity(1,1) primary key,
    mobnum varchar(20) null,
    area_id varchar(20) null,
    area_name nvarchar(50) null
);

-- The main database (cDbfName): the tables and views the services read and write.

-- velranexMarkService
create table salesbudgettarget (
    recid int identity(1,1) primary key,
    saleyear varchar(4) null,
    salemonth varchar(2) null,
    brand_id varchar(20) null,
    brand_name nvarchar(50) null,
    ditch nvarchar(50) null,
    saleareaname nvarchar(50) null,
    sale_id varchar(20) null,
    sale_name nvarchar(50) null,
    budgetqty int null,
    budgetmoney decimal(18,2) null,
    targetqty int null,
    targetmoney decimal(18,2) null
);
create table q_outstanding2 (
    saleorganization nvarchar(50) null,
    SaTy nvarchar(20) null,
    company_id varchar(20) null,
    company_na nvarchar(100) null,
    pandect nvarchar(50) null,
    cp nvarchar(50) null,
    saleareaname nvarchar(50) null,
    orderslno varchar(30) null,
    itemno varchar(10) null,
    deliverypriority nvarchar(20) null,
    brand_name nvarchar(50) null,
    prodseries_name nvarchar(50) null,
    glasspflood nvarchar(50) null,
    product_id varchar(30) null,
    deliverymny decimal(18,2) null,
    odqty int null,
    otqty int null,
    deliveryqty int null,
    deliverymonth varchar(10) null,
    dlydate datetime null,
    createdate datetime null
);
create table suser_role (
    suser_id varchar(20) not null primary key,
    suser_role nvarchar(20) null
);

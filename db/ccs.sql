-- The main database (cDbfName): the tables and views the services read and write.
-- ccsMarkService
create table salesbudgettarget (
    recid int identity(1,1) primary key,
    saleyear varchar(10) null,
    salemonth varchar(10) null,
    brand_id varchar(50) null,
    brand_name nvarchar(100) null,
    ditch nvarchar(50) null,
    saleareaname nvarchar(100) null,
    sale_id varchar(50) null,
    sale_name nvarchar(50) null,
    budgetqty decimal(18,2) null,
    budgetmoney decimal(18,2) null,
    targetqty decimal(18,2) null,
    targetmoney decimal(18,2) null
);
create table brand (
    brand_id varchar(50) null,
    brand_name nvarchar(100) null
);
create table company (
    company_id varchar(50) null,
    company_na nvarchar(100) null,
    compkind nvarchar(20) null,
    busikind nvarchar(20) null,
    company_h varchar(50) null,
    suser_id varchar(50) null,
    sale_id varchar(50) null,
    sale_name nvarchar(50) null,
    empLast nvarchar(50) null,
    CompanyType nvarchar(50) null
);
create table compright (
    suser_id varchar(50) null,
    company_no varchar(50) null,
    company_id varchar(50) null,
    ifshop bit null
);
create table suser (
    suser_id varchar(50) null,
    suser_name nvarchar(50) null,
    remark nvarchar(50) null,
    parentna nvarchar(50) null
);
create table suser_role (
    suser_id varchar(50) null,
    suser_role nvarchar(50) null
);
create table receivalbes (
    empLast nvarchar(50) null,
    CompanyType nvarchar(50) null
);
create table SaleplanYear (
    planyear varchar(10) null,
    brand_id varchar(50) null,
    company_id varchar(50) null,
    planShopNum int null,
    planSaleNum int null,
    planSum decimal(18,2) null
);
create table SaleplanMonth (
    planyear varchar(10) null,
    planmonth varchar(10) null,
    brand_id varchar(50) null,
    company_id varchar(50) null,
    ShopNum int null
);
create table sparadictionary (
    recId int identity(1,1) primary key,
    paraId varchar(50) null,
    parament nvarchar(100) null,
    paratype nvarchar(50) null
);
create table recvbStartprice (
    company_id varchar(50) null,
    startprice decimal(18,2) null
);
create table userdefine (
    tabName varchar(100) null,
    FieldType nvarchar(50) null
);
create table Logs (
    TypeNo varchar(50) null,
    state nvarchar(50) null,
    RecordDateTime datetime null,
    ConnectionNo nvarchar(200) null,
    recordname nvarchar(100) null,
    content3 nvarchar(200) null
);
create table AccountFile (
    recid int identity(1,1) primary key,
    otype varchar(10) null,
    ouserid varchar(50) null,
    company_id varchar(50) null,
    AccountDate datetime null,
    FileName nvarchar(200) null,
    objFile varbinary(max) null,
    opdatetime datetime null
);
create table AccountAllowbatch (
    isallow bit null,
    reallow bit null,
    recordDate datetime null
);
create table AccountOpenStorage (
    recid int identity(1,1) primary key,
    stype nvarchar(50) null,
    syear varchar(10) null,
    company_id varchar(50) null,
    brand_name nvarchar(100) null,
    brand_id varchar(50) null,
    sqty int null,
    sprice decimal(18,2) null
);
create table AccountOpenBill (
    recid int identity(1,1) primary key,
    peigoodlno varchar(50) null,
    BankCertificate nvarchar(100) null
);
create table AccountOpenGetherRecord (
    recid int identity(1,1) primary key,
    company_id varchar(50) null,
    getherDate datetime null,
    getherprice decimal(18,2) null
);
create table CommissionLog (
    RecordTime datetime null,
    UserName nvarchar(50) null,
    RefCertificate nvarchar(100) null,
    OldSaleName nvarchar(50) null,
    NewSaleId varchar(50) null,
    NewSaleName nvarchar(50) null,
    OldSaleAreaName nvarchar(100) null,
    NewSaleAreaId varchar(50) null,
    NewSaleAreaName nvarchar(100) null
);
create table CheckAccountPromotion (
    recid int identity(1,1) primary key,
    company_id varchar(50) null,
    brand nvarchar(100) null,
    promotionName nvarchar(100) null,
    money1 decimal(18,2) null,
    money2 decimal(18,2) null,
    money3 decimal(18,2) null,
    memo nvarchar(200) null,
    isVisible bit null
);

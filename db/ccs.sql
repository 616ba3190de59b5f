-- The main database (cDbfName): the tables and views the services read and write.
-- ccsBaseService
create table brand (
    recid int identity(1,1) primary key,
    brand_id varchar(20) null,
    brand_name nvarchar(50) null,
    showorder varchar(20) null,
    ifshow bit null
);
create table mategrp (
    recid int identity(1,1) primary key,
    mategrp_id varchar(20) null,
    mategrp_name nvarchar(50) null
);
create table SParaDictionary (
    recid int identity(1,1) primary key,
    paraId varchar(20) null,
    parament nvarchar(100) null,
    paratype nvarchar(50) null
);
create table stock (
    recid int identity(1,1) primary key,
    stock_id varchar(20) null,
    stock_name nvarchar(50) null,
    ifcalculate bit null,
    tel varchar(50) null,
    addr nvarchar(200) null
);
create table area (
    area_no int identity(1,1) primary key,
    area_id varchar(20) null,
    area_name nvarchar(50) null,
    area_h int null
);
create table supplier (
    recid int identity(1,1) primary key,
    supplier_id varchar(20) null,
    supplier_na nvarchar(100) null,
    link nvarchar(50) null,
    job nvarchar(50) null,
    tel varchar(50) null,
    mobile varchar(50) null,
    fax varchar(50) null,
    corpaddr nvarchar(200) null
);
create table suppmaterialset (
    recid int identity(1,1) primary key,
    supplier_id varchar(20) null
);
create table product (
    recid int identity(1,1) primary key,
    product_id varchar(50) null,
    product_name nvarchar(100) null,
    brand_id varchar(20) null,
    brand_name nvarchar(50) null,
    prodkind_name nvarchar(50) null,
    prodseries_name nvarchar(50) null,
    materialgroup nvarchar(50) null,
    modelm nvarchar(50) null,
    colors nvarchar(50) null
);
create table dpatch (
    recid int identity(1,1) primary key,
    onecompany_id varchar(20) null,
    twocompany_id varchar(20) null,
    product_id varchar(50) null,
    stock_id varchar(20) null
);
create table brandseries (
    recid int identity(1,1) primary key,
    series_id varchar(20) null,
    series_name nvarchar(50) null,
    brand_id varchar(20) null,
    brand_name nvarchar(50) null
);
create table initialdisc (
    recid int identity(1,1) primary key,
    brand_name nvarchar(50) null
);
create table peigdno (
    recid int identity(1,1) primary key,
    brand_name nvarchar(50) null
);
create table corptrade (
    recid int identity(1,1) primary key,
    brand_name nvarchar(50) null
);
create table contractbrandseries (
    recid int identity(1,1) primary key,
    brand_name nvarchar(50) null
);
create table promobrandseries (
    recid int identity(1,1) primary key,
    brand_name nvarchar(50) null
);
create table company (
    company_no int identity(1,1) primary key,
    company_id varchar(20) null,
    company_na nvarchar(100) null,
    compkind nvarchar(20) null,
    company_h int null,
    suser_id varchar(20) null,
    sale_id varchar(20) null,
    brand_name nvarchar(500) null
);
create table orders (
    recid int identity(1,1) primary key,
    orderslno varchar(30) null,
    cumkind nvarchar(20) null,
    orderdate datetime null,
    deliverypriority nvarchar(20) null,
    intercondition nvarchar(50) null,
    brand_name nvarchar(50) null,
    disckind nvarchar(20) null,
    discnumber decimal(18,2) null,
    contractid varchar(30) null,
    accountkind nvarchar(20) null,
    sale_id varchar(20) null,
    delivdate datetime null,
    discount decimal(18,2) null,
    lnodisc bit null,
    torderqty decimal(18,2) null,
    taffirmqty decimal(18,2) null,
    tordermoney decimal(18,2) null,
    tpeigdqty decimal(18,2) null,
    solno varchar(30) null,
    gmethod int null,
    ordersuser_id varchar(20) null,
    ordersmemo nvarchar(200) null,
    fauditstatus int null,
    fauditdate datetime null,
    fauditsuser_id varchar(20) null,
    fauditmemo nvarchar(200) null,
    opstatus nvarchar(20) null,
    onoff bit null,
    deliperson nvarchar(50) null,
    linktel varchar(50) null,
    deliaddr nvarchar(200) null,
    saleareaname nvarchar(50) null,
    companygroupname nvarchar(50) null,
    branch_name nvarchar(50) null,
    saleareaid varchar(20) null,
    companygroupid varchar(20) null,
    branch_id varchar(20) null,
    iisglassbox bit null,
    company_id varchar(20) null,
    deliveryid varchar(20) null,
    interid varchar(20) null
);
create table orderdetail (
    recid int identity(1,1) primary key,
    orderslno varchar(30) null,
    peigdqty decimal(18,2) null,
    discprice decimal(18,2) null
);
create table creditManage (
    recid int identity(1,1) primary key,
    consumer varchar(20) null,
    consumerName nvarchar(100) null,
    isLock varchar(10) null,
    creditStanding decimal(18,2) null
);
create table suser (
    suser_id varchar(20) not null primary key,
    suser_name nvarchar(50) null,
    showtree varchar(10) null
);
create table suser_role (
    recid int identity(1,1) primary key,
    suser_id varchar(20) null,
    suser_role nvarchar(50) null,
    suser_employeeNo varchar(20) null
);
create table Logs (
    recid int identity(1,1) primary key,
    TypeNo varchar(20) null,
    content1 nvarchar(200) null,
    content2 nvarchar(200) null,
    content3 nvarchar(200) null,
    content4 nvarchar(200) null,
    content5 nvarchar(200) null
);
create table commissionSet (
    recid int identity(1,1) primary key,
    startdate datetime null,
    enddate datetime null,
    companyType nvarchar(20) null,
    IsNewArea nvarchar(10) null,
    areaName nvarchar(50) null,
    brand varchar(20) null,
    glassName nvarchar(50) null,
    salestype varchar(20) null,
    salesID varchar(20) null,
    saleSbalance decimal(18,2) null
);
create table V_companylist4 (
    company_id varchar(20) null,
    company_na nvarchar(100) null,
    compkind nvarchar(20) null,
    sale_name nvarchar(50) null,
    area_name nvarchar(50) null
);
create table corpstorage (
    recid int identity(1,1) primary key,
    stock_id varchar(20) null,
    product_id varchar(50) null,
    skuplace nvarchar(50) null,
    beginventory decimal(18,2) null
);

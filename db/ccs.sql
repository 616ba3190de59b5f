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

-- ccsSapAbutMent
create table product (
    product_id varchar(30) not null primary key,
    productyear nvarchar(20) null,
    product_name nvarchar(100) null,
    prodkind_name nvarchar(50) null,
    modelm nvarchar(50) null,
    colors nvarchar(50) null,
    labetype nvarchar(50) null,
    prodtype nvarchar(50) null,
    glasskflood nvarchar(50) null,
    glasspflood nvarchar(50) null,
    winning decimal(18,2) null,
    billingrate decimal(18,4) null,
    price decimal(18,2) null,
    uprecndate datetime null
);
create table company (
    company_no int identity(1,1) primary key,
    company_id varchar(20) null,
    mothercompany_id varchar(20) null,
    company_name nvarchar(100) null,
    company_na nvarchar(100) null,
    link nvarchar(50) null,
    tel varchar(50) null,
    fax varchar(50) null,
    mobile varchar(50) null,
    corpaddr nvarchar(200) null,
    sdaddr nvarchar(200) null,
    brand_name nvarchar(200) null,
    compkind nvarchar(20) null,
    company_h int null,
    busikind nvarchar(20) null,
    disc decimal(18,2) null,
    area_id varchar(20) null,
    area_name nvarchar(50) null,
    suser_id varchar(20) null,
    belarea_name nvarchar(50) null
);
create table delivery (
    recid int identity(1,1) primary key,
    company_id varchar(20) null,
    deliperson nvarchar(50) null,
    linktel varchar(50) null,
    deliaddr nvarchar(200) null
);
create table productsummer (
    recid int identity(1,1) primary key,
    product_id varchar(30) null,
    parcompany_id varchar(20) null,
    soncompany_id varchar(20) null,
    transtatus varchar(10) null,
    tranqty decimal(18,2) null,
    trandate datetime null
);

-- ccsSapBelmeliaService
create table brand (
    recid int identity(1,1) primary key,
    brand_id varchar(20) null,
    brand_name nvarchar(50) null,
    brandeglish nvarchar(50) null,
    lnoprefix varchar(10) null
);
create table prodkind (
    prodkind_name nvarchar(50) not null primary key
);
create table stock (
    stock_id varchar(20) not null primary key,
    stock_name nvarchar(50) null,
    uprecndate datetime null
);
create table supplier (
    supplier_id varchar(20) not null primary key,
    supplier_name nvarchar(100) null,
    supplier_na nvarchar(50) null,
    link nvarchar(50) null,
    tel varchar(50) null,
    fax varchar(50) null,
    mobile varchar(50) null,
    corpaddr nvarchar(200) null,
    uprecndate datetime null
);

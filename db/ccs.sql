-- The main database (cDbfName): the tables and views the services read and write.
-- ccsStorageService
create table corptrade (
    recid int identity(1,1) primary key,
    tranlno varchar(30) not null,
    trandate datetime null,
    stock_id varchar(20) null,
    socompany_id varchar(20) null,
    mdcompany_id varchar(20) null,
    tranqty decimal(18,2) null,
    tranamt decimal(18,2) null,
    gmethod int null,
    oasuser_id varchar(20) null,
    fauditstatus nvarchar(20) null,
    fauditdate datetime null,
    fauditsuser_id varchar(20) null,
    fauditmemo nvarchar(200) null,
    deliperson nvarchar(50) null,
    linktel varchar(50) null,
    deliaddr nvarchar(200) null,
    mailingdate datetime null,
    mailingnumber varchar(50) null,
    mailingname nvarchar(50) null,
    trankind varchar(10) null,
    ifaffirm int null,
    ifzf int null,
    sale_id varchar(20) null,
    memo1 nvarchar(200) null,
    solno varchar(30) null,
    disckind nvarchar(20) null,
    brand_name nvarchar(50) null,
    discnumber decimal(18,2) null,
    accountkind nvarchar(20) null
);
create table companytrade (
    recid int identity(1,1) primary key,
    tranlno varchar(30) not null,
    trandate datetime null,
    stock_id varchar(20) null,
    socompany_id varchar(20) null,
    mdcompany_id varchar(20) null,
    tranqty decimal(18,2) null,
    tranamt decimal(18,2) null,
    gmethod int null,
    oasuser_id varchar(20) null,
    fauditstatus nvarchar(20) null,
    fauditdate datetime null,
    fauditsuser_id varchar(20) null,
    fauditmemo nvarchar(200) null,
    deliperson nvarchar(50) null,
    linktel varchar(50) null,
    deliaddr nvarchar(200) null,
    mailingdate datetime null,
    mailingnumber varchar(50) null,
    mailingname nvarchar(50) null,
    trankind varchar(10) null,
    sale_id varchar(20) null,
    memo1 nvarchar(200) null
);
create table productsummertmp (
    recid int identity(1,1) primary key,
    transtatus varchar(10) null,
    lno varchar(30) null,
    peigoodlno varchar(30) null,
    trandate datetime null,
    parcompany_id varchar(20) null,
    soncompany_id varchar(20) null,
    stock_id varchar(20) null,
    product_id varchar(30) null,
    tranqty decimal(18,2) null,
    price decimal(18,2) null,
    disc decimal(18,4) null,
    itemno varchar(10) null,
    fileno varchar(50) null,
    po varchar(50) null
);
create table productsummer (
    recid int identity(1,1) primary key,
    transtatus varchar(10) null,
    lno varchar(30) null,
    peigoodlno varchar(30) null,
    trandate datetime null,
    parcompany_id varchar(20) null,
    soncompany_id varchar(20) null,
    stock_id varchar(20) null,
    product_id varchar(30) null,
    tranqty decimal(18,2) null,
    price decimal(18,2) null,
    disc decimal(18,4) null,
    itemno varchar(10) null,
    fileno varchar(50) null,
    po varchar(50) null
);
create table product (
    product_id varchar(30) not null primary key,
    brand_name nvarchar(50) null,
    prodseries_name nvarchar(50) null,
    modelm nvarchar(50) null,
    colors nvarchar(50) null
);
create table stock (
    stock_id varchar(20) not null primary key,
    stock_name nvarchar(50) null
);
create table supplier (
    supplier_id varchar(20) not null primary key,
    supplier_na nvarchar(100) null
);
create table suser (
    suser_id varchar(20) not null primary key,
    suser_name nvarchar(50) null,
    showtree varchar(1) null
);
create table company (
    company_id varchar(20) not null primary key,
    company_na nvarchar(100) null,
    compkind nvarchar(20) null,
    company_h varchar(20) null,
    company_no varchar(20) null,
    suser_id varchar(20) null
);
create table compright (
    suser_id varchar(20) null,
    company_no varchar(20) null,
    company_id varchar(20) null,
    ifshop int null
);
create table tspectset (
    twocompany_id varchar(20) null,
    product_id varchar(30) null,
    saleway nvarchar(20) null,
    arrate decimal(18,2) null,
    disc decimal(18,4) null,
    price decimal(18,2) null,
    pricgrade nvarchar(20) null,
    askno int null,
    ifwinning int null,
    winning decimal(18,2) null
);
create table pdno (
    recid int identity(1,1) primary key,
    pdlno varchar(30) not null,
    pddate datetime null,
    stock_id varchar(20) null,
    tpdqty decimal(18,2) null,
    tchekqty decimal(18,2) null,
    tsubqty decimal(18,2) null,
    pdsuser_id varchar(20) null,
    fauditstatus nvarchar(20) null,
    fauditdate datetime null,
    fauditsuser_id varchar(20) null,
    memo1 nvarchar(200) null
);
create table pd (
    recid int identity(1,1) primary key,
    pdlno varchar(30) null,
    product_id varchar(30) null,
    pdqty decimal(18,2) null,
    chekqty decimal(18,2) null,
    subqty decimal(18,2) null,
    itemno varchar(10) null
);
create table apno (
    recid int identity(1,1) primary key,
    aplno varchar(30) not null,
    apdate datetime null,
    onecompany_id varchar(20) null,
    stock_id varchar(20) null,
    tpdqty decimal(18,2) null,
    tchekqty decimal(18,2) null,
    tsubqty decimal(18,2) null,
    pdsuser_id varchar(20) null,
    fauditstatus nvarchar(20) null,
    fauditdate datetime null,
    fauditsuser_id varchar(20) null,
    memo1 nvarchar(200) null
);
create table ap (
    recid int identity(1,1) primary key,
    aplno varchar(30) null,
    product_id varchar(30) null,
    pdqty decimal(18,2) null,
    chekqty decimal(18,2) null,
    subqty decimal(18,2) null
);
create table allots (
    recid int identity(1,1) primary key,
    allotlno varchar(30) not null,
    allotdate datetime null,
    outstock_id varchar(20) null,
    instock_id varchar(20) null,
    tallotqty decimal(18,2) null,
    tokqty decimal(18,2) null,
    opstatus nvarchar(20) null,
    gmethod int null,
    memo1 nvarchar(200) null,
    allotsuser_id varchar(20) null,
    fauditstatus nvarchar(20) null,
    fauditdate datetime null,
    fauditsuser_id varchar(20) null
);
create table allotdetail (
    recid int identity(1,1) primary key,
    allotlno varchar(30) null,
    product_id varchar(30) null,
    allotqty decimal(18,2) null,
    okqty decimal(18,2) null,
    itemno varchar(10) null
);
create table corpstorage (
    stock_id varchar(20) not null,
    product_id varchar(30) not null,
    skuplace nvarchar(50) null
);

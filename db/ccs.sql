-- The main database (cDbfName): the tables and views the services read and write.
-- ccsSmsService
create table clerk (
    recid int identity(1,1) primary key,
    clerk_id varchar(20) null,
    clerk_name nvarchar(50) null,
    sex nvarchar(4) null,
    age int null,
    birthday datetime null,
    mobile varchar(20) null,
    bankdeposit nvarchar(100) null,
    bankaccount varchar(50) null,
    bankholder nvarchar(50) null,
    addr nvarchar(200) null,
    onecompany_id varchar(20) null,
    company_id varchar(20) null,
    soncompany_id varchar(20) null,
    shopname nvarchar(100) null,
    uprecndate datetime null,
    winning decimal(18,2) not null default 0,
    convertwinning decimal(18,2) not null default 0,
    exchangeway nvarchar(20) null,
    iflock bit not null default 0,
    lockdate varchar(20) null,
    barcode varchar(50) null,
    wx_nickname nvarchar(50) null,
    wx_province nvarchar(50) null,
    wx_city nvarchar(50) null
);
create table StepInfo (
    RecId int identity(1,1) primary key,
    Stepkind nvarchar(20) null,
    StepRade decimal(18,2) null,
    DownNum decimal(18,2) null,
    UpNum decimal(18,2) null
);
create table clerkLottery (
    recid int identity(1,1) primary key,
    mobile varchar(20) null,
    clerk_name nvarchar(50) null,
    uprecndate datetime null default (getdate())
);
create table company (
    company_no int identity(1,1) primary key,
    company_id varchar(20) null,
    company_na nvarchar(100) null,
    company_name nvarchar(100) null,
    company_h int null,
    compkind nvarchar(20) null,
    suser_id varchar(20) null,
    area_id varchar(20) null,
    link nvarchar(50) null,
    tel varchar(50) null,
    mobile varchar(20) null,
    corpaddr nvarchar(200) null,
    brand_name nvarchar(50) null,
    convertwinning decimal(18,2) not null default 0,
    ifwinning bit not null default 0,
    exchangeway nvarchar(20) null,
    mothercompany_id varchar(20) null,
    RedEnvelope bit not null default 0,
    RedPoint int not null default 0,
    busikind nvarchar(20) null,
    provice_name nvarchar(50) null,
    area_name nvarchar(50) null,
    belarea_name nvarchar(50) null
);
create table compright (
    suser_id varchar(20) null,
    area_no int null
);
create table product (
    product_id varchar(50) null,
    product_name nvarchar(100) null,
    brand_name nvarchar(50) null,
    prodseries_name nvarchar(50) null,
    prodkind_name nvarchar(50) null,
    glasspflood nvarchar(50) null,
    modelm nvarchar(50) null,
    colors nvarchar(50) null,
    price decimal(18,2) null,
    productyear varchar(10) null,
    prodtype nvarchar(20) null,
    winning int not null default 0
);
create table ReaBill (
    ReaNo varchar(20) null,
    reaName nvarchar(100) null,
    StartDate datetime null,
    EndDate datetime null,
    CorpSendStartDate datetime null,
    CorpSendEndDate datetime null
);
create table ReaGoods (
    ReaNo varchar(20) null,
    FrameClass nvarchar(50) null,
    BrandName nvarchar(50) null,
    SeriesName nvarchar(50) null,
    Modelm nvarchar(50) null,
    GoodsId varchar(50) null,
    RedAmount int null,
    Wining int null
);
create table ReaCust (
    ReaNo varchar(20) null,
    AgentId varchar(20) null,
    ProviceName nvarchar(50) null,
    CityName nvarchar(50) null,
    RetaId varchar(20) null
);
create table activityShopSet (
    company_id varchar(20) null,
    isGift nvarchar(10) null,
    winning int null
);
create table timePointSet (
    recid int identity(1,1) primary key,
    startTime datetime null,
    endTime datetime null,
    onecompany_id varchar(20) null,
    product_id varchar(50) null,
    multiple varchar(20) null,
    value int null,
    priority nvarchar(20) null,
    number int null
);
create table activityGift (
    recid int identity(1,1) primary key,
    startTime datetime null,
    endTime datetime null,
    product_id varchar(50) null,
    multiple varchar(20) null,
    number int null
);
create table winningsetting (
    winningType varchar(20) null
);
create table WeiXinRegInfo (
    Mobile varchar(20) null,
    RegTime datetime null,
    GroupKind nvarchar(20) null,
    WeiXinOpenId varchar(50) null
);
create table convertorder (
    orderNo varchar(30) null,
    onecompany_id varchar(20) null,
    twocompany_id varchar(20) null,
    clerk_name nvarchar(50) null,
    mobile varchar(20) null,
    orderdt datetime null,
    itemscode varchar(50) null,
    items nvarchar(100) null,
    integration int null,
    payStatus nvarchar(20) null,
    addr nvarchar(200) null,
    giftgroup nvarchar(20) null
);
create table convertpoint (
    orderNo varchar(30) null,
    mobile varchar(20) null,
    convertdate datetime null,
    oasuser_id varchar(20) null,
    overallwinning decimal(18,2) null,
    ceasewinning decimal(18,2) null,
    convertwinning decimal(18,2) null,
    subwinning decimal(18,2) null
);
create table syspass (
    email varchar(100) null
);

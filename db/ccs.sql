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

-- velranexOrderService
create table purcheck (
    recid int identity(1,1) primary key,
    purchecklno varchar(30) null,
    supplier_id varchar(20) null,
    stock_id varchar(20) null,
    purcheckdate datetime null,
    tpurcheckqty decimal(18,2) null,
    tokinstockqty decimal(18,2) null,
    purchecksuser_id varchar(20) null,
    memo1 nvarchar(200) null,
    solno varchar(30) null,
    gmethod int null,
    fauditstatus nvarchar(20) null,
    fauditdate datetime null,
    fauditsuser_id varchar(20) null,
    fauditmemo nvarchar(200) null,
    opstatus nvarchar(20) null,
    lnostatus nvarchar(20) null,
    lnokind nvarchar(20) null
);
create table purcheckdetail (
    recid int identity(1,1) primary key,
    purchecklno varchar(30) null,
    product_id varchar(30) null,
    checkqty decimal(18,2) null,
    price decimal(18,2) null,
    disc decimal(18,4) null,
    okingoodqty decimal(18,2) null
);
create table orders (
    recid int identity(1,1) primary key,
    orderslno varchar(30) null,
    company_id varchar(20) null,
    tpeigdqty decimal(18,2) null,
    fauditstatus nvarchar(20) null,
    fauditdate datetime null,
    fauditmemo nvarchar(200) null,
    fauditsuser_id varchar(20) null
);
create table peigdno (
    recid int identity(1,1) primary key,
    peigoodlno varchar(30) null,
    sumoksendqty decimal(18,2) null,
    fauditstatus nvarchar(20) null,
    fauditdate datetime null,
    fauditmemo nvarchar(200) null,
    fauditsuser_id varchar(20) null
);
create table company (
    recid int identity(1,1) primary key,
    company_id varchar(20) null,
    company_na nvarchar(100) null,
    compkind nvarchar(20) null,
    company_no int null,
    company_h int null,
    suser_id varchar(20) null
);

-- velranexWeChatService
create table ConvertItemsInfo (
    recid int identity(1,1) primary key,
    itemscode varchar(30) null,
    items nvarchar(100) null,
    groupkind nvarchar(50) null,
    photopath nvarchar(200) null,
    sophotofile nvarchar(200) null,
    remark nvarchar(200) null,
    convertValue int null,
    balance decimal(18,2) null,
    convertType nvarchar(20) null,
    status int null,
    itemsGroup nvarchar(20) null
);
create table prize (
    recid int identity(1,1) primary key,
    prizeid varchar(30) null,
    prizename nvarchar(100) null,
    needwinning int null,
    ratemolecule int null,
    ratedenominator int null,
    prizenum int null,
    upperlimt int null,
    startdate datetime null,
    enddate datetime null,
    photopath nvarchar(200) null,
    allowtimesdraw bit null
);
create table convertOrder (
    recid int identity(1,1) primary key,
    orderNo varchar(30) null,
    payOrderNo varchar(50) null,
    orderdt datetime null,
    usercode varchar(20) null,
    items nvarchar(100) null,
    convertNum int null,
    convertType nvarchar(20) null,
    integration int null,
    balance decimal(18,2) null,
    sumBalance decimal(18,2) null,
    clerk_name nvarchar(50) null,
    giftgroup nvarchar(50) null,
    mobile varchar(20) null,
    addr nvarchar(200) null,
    acode varchar(50) null,
    barcode varchar(50) null,
    onecompany_id varchar(20) null,
    twocompany_id varchar(20) null,
    mailingdate datetime null,
    mailingnumber varchar(50) null,
    mailingname nvarchar(50) null,
    groupkind nvarchar(20) null,
    status nvarchar(20) null,
    payStatus nvarchar(20) null,
    lastdt datetime null,
    lastuser varchar(20) null,
    remark nvarchar(200) null
);
create table convertpoint (
    recid int identity(1,1) primary key,
    orderNo varchar(30) null,
    overallwinning int null,
    ceasewinning int null,
    subwinning int null
);
create table clerk (
    recid int identity(1,1) primary key,
    mobile varchar(20) null,
    clerk_name nvarchar(50) null,
    wx_nickname nvarchar(50) null,
    company_id varchar(20) null,
    onecompany_id varchar(20) null,
    shopname nvarchar(100) null,
    bankholder nvarchar(50) null,
    bankdeposit nvarchar(100) null,
    bankaccount varchar(50) null,
    convertwinning int null
);
create table refundOrder (
    recid int identity(1,1) primary key,
    orderNo varchar(30) null,
    oldPayStatus nvarchar(20) null,
    consumerDt datetime null,
    consumerCause nvarchar(200) null,
    refundStatus nvarchar(20) null,
    syslastuser varchar(20) null,
    sysCause nvarchar(200) null,
    sysDt datetime null,
    paylastuser varchar(20) null,
    payDt datetime null,
    financialNote nvarchar(200) null,
    refundPayNo varchar(50) null
);
create table sparadictionary (
    recid int identity(1,1) primary key,
    paraId varchar(30) null,
    parament nvarchar(100) null,
    paratype nvarchar(20) null
);
create table timePointSet (
    recid int identity(1,1) primary key,
    startTime varchar(20) null,
    endTime varchar(20) null,
    priority varchar(20) null
);
create table activityGift (
    recid int identity(1,1) primary key,
    startTime varchar(20) null,
    endTime varchar(20) null,
    multiple varchar(20) null
);
create table product (
    recid int identity(1,1) primary key,
    product_id varchar(30) null,
    productyear varchar(10) null,
    brand_name nvarchar(50) null,
    prodseries_name nvarchar(50) null,
    modelm nvarchar(50) null,
    colors nvarchar(50) null,
    webaddr nvarchar(200) null
);
create table Wx_regwinning (
    recid int identity(1,1) primary key,
    refMobile varchar(20) null,
    regMobile varchar(20) null,
    winning int null,
    regDate datetime null,
    regtype nvarchar(20) null
);
create table compright (
    recid int identity(1,1) primary key,
    suser_id varchar(20) null,
    area_no int null
);
create table suser (
    recid int identity(1,1) primary key,
    suser_id varchar(20) null,
    suser_name nvarchar(50) null,
    showtree varchar(10) null
);
create table mendorder (
    recid int identity(1,1) primary key,
    mendlno varchar(30) null,
    onecompany_id varchar(20) null,
    twocompany_id varchar(20) null,
    brand_name nvarchar(50) null,
    menddate datetime null,
    delivdate datetime null,
    sale_id varchar(20) null,
    tmendqty decimal(18,2) null,
    tmendmoney decimal(18,2) null,
    tchangeorderqty decimal(18,2) null,
    solno varchar(30) null,
    gmethod int null,
    mendsuser_id varchar(20) null,
    mendsmemo nvarchar(200) null,
    fauditstatus nvarchar(20) null,
    fauditdate datetime null,
    fauditsuser_id varchar(20) null,
    fauditmemo nvarchar(200) null,
    opstatus nvarchar(20) null,
    onoff nvarchar(10) null
);
create table mendorderdetail (
    recid int identity(1,1) primary key,
    mendlno varchar(30) null,
    product_id varchar(30) null,
    mendqty decimal(18,2) null,
    price decimal(18,2) null,
    disc decimal(18,4) null,
    mendmoney decimal(18,2) null,
    changeorderqty decimal(18,2) null
);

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
    recid int identity(1,1) primary key,
    suser_id varchar(20) not null,
    suser_role nvarchar(20) null,
    suser_employeeNo varchar(20) null
);
create table outstanding (
    recid int identity(1,1) primary key,
    company_id varchar(20) null,
    company_na nvarchar(100) null,
    saleorganization nvarchar(50) null,
    orderslno varchar(30) null,
    createdate datetime null,
    podate datetime null,
    pandect nvarchar(50) null,
    saleareaname nvarchar(50) null,
    brand_id varchar(20) null,
    prodseries_name nvarchar(50) null,
    product_id varchar(30) null,
    orderqty int not null default 0,
    otdqty int not null default 0,
    deliverymonth varchar(10) null,
    deliveryqty int not null default 0,
    deliverypriority nvarchar(20) null
);
create table SaleTargetDetail (
    recid int identity(1,1) primary key,
    company_id varchar(20) null,
    brand_id nvarchar(50) null,
    glasspflood nvarchar(50) null,
    year varchar(10) null,
    ModifyValue01 decimal(18,2) null,
    ModifyValue02 decimal(18,2) null,
    ModifyValue03 decimal(18,2) null,
    approveState nvarchar(20) null
);
create table SaleTargetDetailMLog (
    Month varchar(2) null
);

-- ccsSapAbutMent
create table product (
    recid int identity(1,1) primary key,
    product_id varchar(30) not null,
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
    uprecndate datetime null,
    brand_name nvarchar(50) null,
    prodseries_name nvarchar(50) null,
    brand_id varchar(20) null,
    colordescrip nvarchar(100) null,
    materialgroup nvarchar(50) null,
    webaddr nvarchar(200) null,
    sizes nvarchar(50) null,
    englishname nvarchar(100) null,
    costprice decimal(18,2) not null default 0,
    prodstyles nvarchar(50) null,
    units nvarchar(20) null,
    factorystyle nvarchar(50) null,
    saleorganization nvarchar(50) null,
    proddescrip nvarchar(200) null,
    salechannel nvarchar(50) null,
    subbrand nvarchar(50) null,
    brandlevel nvarchar(20) null,
    priceunit nvarchar(20) null,
    currencycode varchar(10) null,
    glasskcolor nvarchar(50) null,
    glasspcolor nvarchar(50) null,
    iislock bit not null default 0,
    mirrorboxid varchar(30) null,
    Mirrorboxid2 varchar(30) null,
    Mirrorboxid3 varchar(30) null,
    picfilepatch nvarchar(200) null,
    producttype nvarchar(20) null,
    designrt nvarchar(20) null,
    profitrt nvarchar(20) null,
    productgrade nvarchar(20) null,
    PeiJian varchar(30) null,
    PeiJian2 varchar(30) null,
    PeiJian3 varchar(30) null,
    PJTongHe bit null,
    PJTongHe2 bit null,
    PJTongHe3 bit null,
    ProductType1 nvarchar(20) null,
    GlassFrameShape nvarchar(50) null,
    SizeBS nvarchar(20) null,
    BabyTitle nvarchar(100) null,
    editdate datetime null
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
    belarea_name nvarchar(50) null,
    sale_name nvarchar(50) null,
    beat_name nvarchar(50) null,
    sale_id varchar(50) null,
    empLast nvarchar(50) null,
    CompanyType nvarchar(50) null,
    recid int,
    isMergePrint bit,
    uprecndate datetime null default (getdate()),
    pricgrade nvarchar(20) null,
    convertwinning decimal(18,2) not null default 0,
    ifwinning bit not null default 0,
    exchangeway nvarchar(20) null,
    RedEnvelope bit not null default 0,
    RedPoint int not null default 0,
    provice_name nvarchar(50) null,
    Mailingname nvarchar(50) null,
    provice_id varchar(20) null,
    accountdate datetime null,
    intercondition nvarchar(50) null,
    cumspec nvarchar(50) null,
    cumtype nvarchar(20) null,
    representative nvarchar(50) null,
    registercapital decimal(18,2) not null default 0,
    registeraddr nvarchar(200) null,
    depositbank nvarchar(100) null,
    bankaccount varchar(50) null,
    invoicekind nvarchar(20) null,
    dutyparagraph varchar(50) null,
    job nvarchar(50) null,
    DeliveryFormat nvarchar(50) null,
    DeliveryPrintFormat nvarchar(50) null,
    ReturnFormat nvarchar(50) null,
    deliverypriority nvarchar(20) null,
    EmailSend nvarchar(200) null,
    EmailSend1 nvarchar(200) null,
    MobileSend nvarchar(200) null,
    EnableEmailSend bit null,
    EnableEmailSend1 bit null,
    EnableMobileSend bit null,
    evaluate nvarchar(50) null,
    creditLevel nvarchar(20) null,
    searchkeywords nvarchar(100) null,
    memo1 nvarchar(200) null,
    beat_id varchar(20) null,
    Collect bit null,
    IisSelfPackage bit null,
    latentcompany_id varchar(20) null,
    latentcompany_name nvarchar(100) null,
    payer nvarchar(50) null,
    storesnub int not null default 0,
    kacum nvarchar(20) null,
    salstatus bit null,
    salesgrade nvarchar(20) null,
    blacklist bit null,
    jindu varchar(20) null,
    weidu varchar(20) null,
    askno int not null default 0,
    serialnumber varchar(10) null,
    businessLicense varchar(50) null,
    businessLicenseName nvarchar(100) null,
    MEmail varchar(100) null,
    shoptype1 nvarchar(20) null,
    isLablePeiN bit null,
    companyclass nvarchar(20) null,
    firstsenddate datetime null,
    whetheroffice bit null,
    district nvarchar(50) null,
    shoparea decimal(18,2) not null default 0,
    salesmoney decimal(18,2) not null default 0,
    mktgrade nvarchar(20) null,
    otherbrand nvarchar(200) null,
    cooperation nvarchar(50) null,
    lightbrand nvarchar(200) null,
    vmchance nvarchar(50) null,
    shoplocation nvarchar(50) null,
    thefloor nvarchar(20) null,
    brandbar nvarchar(50) null,
    brandadvert nvarchar(50) null,
    shoptype nvarchar(20) null,
    coperadeBrand_name nvarchar(200) null,
    storeLevel nvarchar(20) null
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
    trandate datetime null,
    lno varchar(30) null,
    peigoodlno varchar(30) null,
    stock_id varchar(20) null,
    price decimal(18,2) null,
    disc decimal(18,2) null,
    itemno varchar(30) null,
    fileno varchar(30) null,
    po varchar(30) null
);

-- ccsSapBelmeliaService
create table brand (
    recid int identity(1,1) primary key,
    brand_id varchar(20) null,
    brand_name nvarchar(50) null,
    brandeglish nvarchar(50) null,
    lnoprefix varchar(10) null,
    showorder varchar(20) null,
    ifshow bit null
);
create table prodkind (
    prodkind_name nvarchar(50) not null primary key
);
create table stock (
    recid int identity(1,1) primary key,
    stock_id varchar(20) not null,
    stock_name nvarchar(50) null,
    uprecndate datetime null,
    ifcalculate bit null,
    tel varchar(50) null,
    addr nvarchar(200) null
);
create table supplier (
    recid int identity(1,1) primary key,
    supplier_id varchar(20) not null,
    supplier_name nvarchar(100) null,
    supplier_na nvarchar(50) null,
    link nvarchar(50) null,
    tel varchar(50) null,
    fax varchar(50) null,
    mobile varchar(50) null,
    corpaddr nvarchar(200) null,
    uprecndate datetime null,
    job nvarchar(50) null
);

create table area (
    area_no int identity(1,1) primary key,
    area_id varchar(20) null,
    area_name nvarchar(50) null,
    area_h int null
);
create table tnomalset (
    recid int identity(1,1) primary key,
    onecompany_id varchar(20) null,
    product_id varchar(30) null,
    price decimal(18,2) null,
    disc decimal(18,2) null,
    cumkind varchar(10) null,
    saleway nvarchar(20) null,
    pricgrade varchar(20) null,
    arrate decimal(18,2) null,
    askno varchar(30) null,
    ifwinning int null,
    winning decimal(18,2) null
);
-- ccsSaleService
create table corptrade (
    recid int identity(1,1) primary key,
    tranlno varchar(30) null,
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
    ifzf int null default 0,
    solno varchar(30) null,
    sale_id varchar(20) null,
    memo1 nvarchar(200) null,
    brand_name nvarchar(50) null,
    disckind nvarchar(20) null,
    discnumber decimal(18,2) null,
    accountkind nvarchar(20) null,
    branch_id varchar(30) null,
    saplno varchar(50) null
);
create table companytrade (
    recid int identity(1,1) primary key,
    tranlno varchar(30) null,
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
    solno varchar(30) null,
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
    disc decimal(18,2) null,
    itemno varchar(30) null,
    fileno varchar(30) null,
    po varchar(30) null
);
create table suser (
    recid int identity(1,1) primary key,
    suser_id varchar(20) not null,
    suser_name nvarchar(50) null,
    showtree varchar(1) null,
    remark nvarchar(50) null,
    parentna nvarchar(50) null,
    suser_no int null,
    suser_h int null,
    parentid varchar(20) null,
    suser_pass varchar(50) null,
    sex nvarchar(4) null,
    birthday datetime null,
    tel varchar(50) null,
    addr nvarchar(200) null,
    upstatus bit null
);
create table compright (
    suser_id varchar(20) null,
    company_no varchar(20) null,
    company_id varchar(20) null,
    ifshop int null,
    recid int identity(1,1) primary key,
    area_no int null
);
create table pdno (
    recid int identity(1,1) primary key,
    pdlno varchar(30) null,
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
    itemno varchar(30) null
);
create table apno (
    recid int identity(1,1) primary key,
    aplno varchar(30) null,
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
    allotlno varchar(30) null,
    allotdate datetime null,
    outstock_id varchar(20) null,
    instock_id varchar(20) null,
    tallotqty decimal(18,2) null,
    tokqty decimal(18,2) null,
    opstatus nvarchar(20) null,
    gmethod int null,
    saplno varchar(30) null,
    memo1 nvarchar(200) null,
    allotsuser_id varchar(20) null,
    fauditstatus nvarchar(20) null,
    fauditdate datetime null,
    fauditsuser_id varchar(20) null,
    fauditmemo nvarchar(200) null
);
create table allotdetail (
    recid int identity(1,1) primary key,
    allotlno varchar(30) null,
    product_id varchar(30) null,
    allotqty decimal(18,2) null,
    okqty decimal(18,2) null,
    itemno varchar(30) null
);
create table saporderdetail (
    recid int identity(1,1) primary key,
    orderslno varchar(30) null,
    product_id varchar(30) null,
    itemno varchar(30) null,
    BillType nvarchar(20) null
);
create table menapply (
    recid int identity(1,1) primary key,
    applyNo varchar(30) null,
    finishmark bit null,
    finishdate datetime null,
    finishsuser varchar(20) null,
    verifymark bit null,
    verifydate datetime null,
    verifysuser varchar(20) null,
    chekmark bit null
);
create table menbar (
    recid int identity(1,1) primary key,
    applyNo varchar(30) null,
    barcode varchar(50) null
);
create table tspectset (
    recid int identity(1,1) primary key,
    twocompany_id varchar(20) null,
    product_id varchar(30) null,
    saleway nvarchar(20) null,
    arrate decimal(18,2) null,
    disc decimal(18,2) null,
    price decimal(18,2) null,
    pricgrade varchar(20) null,
    askno varchar(30) null,
    ifwinning int null,
    winning decimal(18,2) null
);
create table corpstorage (
    recid int identity(1,1) primary key,
    stock_id varchar(20) null,
    product_id varchar(30) null,
    skuplace nvarchar(50) null,
    beginventory decimal(18,2) null,
    zrqty int null default 0
);
create table ProductAmound (
    recid int identity(1,1) primary key,
    Material varchar(30) null,
    Producting int null
);
create table DropParaInfo (
    recid int identity(1,1) primary key,
    Material varchar(30) null
);
create table userdefine (
    recid int identity(1,1) primary key,
    tabName varchar(50) null,
    fieldType varchar(50) null,
    fieldValue nvarchar(100) null
);
create table peigdno (
    recid int identity(1,1) primary key,
    peigoodlno varchar(30) null,
    peigooddate datetime null,
    solno varchar(30) null,
    lnokind nvarchar(20) null,
    opstatus nvarchar(20) null,
    picknub varchar(30) null default '',
    completedate datetime null,
    backlno varchar(50),
    stock_id varchar(30),
    cumkind nvarchar(20),
    company_id varchar(30),
    branch_id varchar(30),
    branch_name nvarchar(100),
    brand_name nvarchar(50),
    deliverypriority nvarchar(20),
    intercondition nvarchar(50),
    saleareaid varchar(30),
    saleareaname nvarchar(50),
    companygroupid varchar(30),
    companygroupname nvarchar(50),
    disckind nvarchar(20),
    discnumber varchar(30),
    accountkind nvarchar(20),
    sale_id varchar(30),
    sumpeigoodqty int default 0,
    sumoksendqty int default 0,
    peigoodsuser_id varchar(30),
    memo1 nvarchar(500),
    gmethod bit,
    lnostatus nvarchar(20),
    deliperson nvarchar(50),
    linktel varchar(50),
    deliaddr nvarchar(200),
    deliveryid varchar(30),
    interid varchar(30),
    DeliveryFormat nvarchar(50),
    DeliveryPrintFormat nvarchar(50),
    ReturnFormat nvarchar(50),
    EmailSend nvarchar(200),
    MobileSend nvarchar(200),
    EnableEmailSend bit,
    EnableMobileSend bit,
    mailingdate varchar(30),
    mailingnumber varchar(500),
    mailingname nvarchar(80),
    mailingqty int,
    sopeigdno varchar(50),
    specialBatch nvarchar(50),
    salesMaintion nvarchar(50),
    salesMaintionSubkey nvarchar(50),
    ifxdpeigd bit,
    PoLno varchar(50),
    IisSelfPackage bit,
    ShippingRemark nvarchar(200),
    Collect bit,
    payer nvarchar(50),
    vol varchar(50),
    purchaseNote nvarchar(200),
    BuyerNickname nvarchar(50),
    Carriage decimal(18,2),
    FullReward nvarchar(100),
    BuyerMessage nvarchar(500),
    SellerComments nvarchar(500),
    SellerWangwang nvarchar(50),
    FriendlyTips nvarchar(500),
    ProviceName nvarchar(50),
    CityName nvarchar(50),
    CountyName nvarchar(50),
    iisscan bit,
    confirmDate datetime,
    receiveDate datetime,
    isred bit,
    PeiNum1 int,
    PeiNum2 int,
    PeiNum3 int,
    ReceivingMoney decimal(18,2),
    overProtectionNum1 int,
    overProtectionNum2 int,
    overProtectionNum3 int,
    ldrno varchar(50),
    printStatus bit,
    printStatus1 bit,
    saplno varchar(50),
    fauditdate datetime,
    framelno varchar(50),
    BackRateInfo nvarchar(200),
    RetuRateStatus nvarchar(20),
    fauditstatus nvarchar(20) null,
    fauditmemo nvarchar(200) null,
    fauditsuser_id varchar(20) null,
    unlocked bit null
);
create table orders (
    recid int identity(1,1) primary key,
    orderslno varchar(30) null,
    peigoodlno varchar(30) null,
    opstatus nvarchar(20) null,
    orderdate datetime null,
    cumkind nvarchar(20),
    company_id varchar(30),
    brand_name nvarchar(50),
    disckind nvarchar(20),
    discnumber varchar(30),
    contractid varchar(30),
    accountkind nvarchar(20),
    delivdate datetime,
    discount varchar(20),
    discountType nvarchar(20),
    lnodisc decimal(18,2),
    sale_id varchar(30),
    torderqty int,
    taffirmqty int,
    tordermoney decimal(18,2),
    tpeigdqty int,
    solno varchar(50),
    gmethod bit,
    ordersuser_id varchar(30),
    ordersmemo nvarchar(500),
    fauditstatus nvarchar(20),
    fauditdate datetime,
    fauditsuser_id varchar(30),
    fauditmemo nvarchar(200),
    deliverypriority nvarchar(20),
    intercondition nvarchar(50),
    deliveryid varchar(30),
    interid varchar(30),
    deliperson nvarchar(50),
    linktel varchar(50),
    deliaddr nvarchar(200),
    branch_id varchar(30),
    branch_name nvarchar(100),
    saleareaname nvarchar(50),
    saleareaid varchar(30),
    companygroupname nvarchar(50),
    companygroupid varchar(30),
    salesMaintionid varchar(30),
    salesMaintionname nvarchar(50),
    orderCGropConfig varchar(20),
    glassFrame varchar(20),
    ifxdpeigd bit,
    payer nvarchar(50),
    VOL varchar(50),
    PurchaseNote nvarchar(200),
    IisSelfPackage bit,
    ShippingRemark nvarchar(200),
    Collect bit,
    BuyerNickname nvarchar(50),
    Carriage decimal(18,2),
    FullReward nvarchar(100),
    BuyerMessage nvarchar(500),
    SellerComments nvarchar(500),
    SellerWangwang nvarchar(50),
    FriendlyTips nvarchar(500),
    onoff nvarchar(10),
    iisglassbox bit,
    switchdate datetime,
    closeperson nvarchar(50)
);
create table orderdetail (
    recid int identity(1,1) primary key,
    orderslno varchar(30) null,
    product_id varchar(30) null,
    affirmqty decimal(18,2) null,
    itemno varchar(10),
    orderqty int,
    price decimal(18,2),
    disc decimal(18,4),
    actdisc decimal(18,4),
    discprice decimal(18,2),
    ordermoney decimal(18,2),
    usestockqty int,
    passageqty int,
    memo1 nvarchar(200),
    salesItemNo varchar(20),
    peigdqty int default 0
);
create table salesMaintion (
    recid int identity(1,1) primary key,
    SaleslNo varchar(30) null,
    SalesDate datetime null,
    Peigoodlno varchar(30) null,
    Company_id varchar(20) null,
    brand_name nvarchar(50) null,
    Mailingnumber varchar(50) null,
    Mailingname nvarchar(50) null,
    Mailingqty decimal(18,2) null,
    ReceiveDate datetime null,
    ConfirmDate datetime null,
    Completedate datetime null,
    IsOrder varchar(10) null,
    sendAddress nvarchar(200) null,
    sendPerson nvarchar(50) null,
    PersonLink varchar(50) null,
    sendMailingnumber varchar(50) null,
    sendMailingname nvarchar(50) null,
    sendMailingqty decimal(18,2) null,
    SendDate datetime null,
    Opstatus nvarchar(20) null,
    memo nvarchar(200) null
);
create table salesMaintionDetail (
    recid int identity(1,1) primary key,
    Saleslno varchar(30) null,
    mouldNo varchar(30) null,
    Salesqty decimal(18,2) null,
    OrderType nvarchar(20) null,
    LastSendDate varchar(30) null,
    isLastDate bit null,
    itemno varchar(30) null,
    orderslno varchar(30) null,
    product_id varchar(30) null,
    question nvarchar(200) null,
    MainTainDept nvarchar(50) null,
    Result nvarchar(50) null,
    feePrice decimal(18,2) null,
    isableM varchar(10) null,
    Opstatus nvarchar(20) null,
    completedate datetime null,
    memo nvarchar(200) null
);
create table salesMaintionDetailStart (
    recid int identity(1,1) primary key,
    Saleslno varchar(30) null,
    MouldNo varchar(30) null,
    peigoodqty decimal(18,2) null,
    oksendqty decimal(18,2) null,
    memo nvarchar(200) null,
    OrderType nvarchar(20) null,
    LastSendDate varchar(30) null,
    isLastDate varchar(10) null,
    itemno varchar(30) null
);

-- ccsMarkService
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
create table Logs (
    TypeNo varchar(50) null,
    state nvarchar(50) null,
    RecordDateTime datetime null,
    ConnectionNo nvarchar(200) null,
    recordname nvarchar(100) null,
    content3 nvarchar(200) null,
    recid int identity(1,1) primary key,
    content1 nvarchar(200) null,
    content2 nvarchar(200) null,
    content4 nvarchar(200) null,
    content5 nvarchar(200) null,
    Tigger1 bit null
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
create table HistSaleData (
    recid int identity(1,1) primary key,
    peigoodlno varchar(30) null,
    peigooddate datetime null,
    bill_year varchar(4) null,
    bill_month varchar(2) null,
    ditch nvarchar(50) null,
    saleareaname nvarchar(50) null,
    company_id varchar(20) null,
    brand_name nvarchar(50) null,
    product_id varchar(30) null,
    accountkind nvarchar(20) null,
    disckind nvarchar(20) null,
    qty int not null default 0,
    summer decimal(18,2) not null default 0
);
create table fiscalyear (
    recid int identity(1,1) primary key
);
create table checkAccountRecords (
    recid int identity(1,1) primary key,
    customerID varchar(50) null
);
create table lset (
    recid int identity(1,1) primary key
);
create table V_ProductDetail (
    product_id varchar(30) null,
    PoDate datetime null,
    qty int not null default 0,
    qtyshow nvarchar(20) null,
    PoCertificate varchar(30) null
);
create table BillList (
    recid int identity(1,1) primary key,
    RefCertificate varchar(30) null,
    Material varchar(30) null,
    INV_QTY int not null default 0,
    NET_VALUE decimal(18,2) not null default 0,
    SUM1 decimal(18,2) not null default 0
);
create table AccountOpenStorage_detail (
    recid int identity(1,1) primary key,
    company_id varchar(50) null,
    brand_id varchar(50) null,
    product_id varchar(30) null,
    completedate datetime null,
    Jqty int not null default 0,
    JqtyPD int not null default 0,
    Pprice decimal(18,2) not null default 0
);
create table recvbBasicData (
    recid int identity(1,1) primary key,
    company_id varchar(50) null,
    pk varchar(10) null,
    ctfNo varchar(30) null,
    paydate varchar(20) null,
    sqDate varchar(20) null,
    accDate varchar(20) null,
    YEAR varchar(4) null,
    month varchar(2) null,
    price decimal(18,2) not null default 0
);

-- ccsOrderService
create table poster (
    recid int identity(1,1) primary key,
    orderslno varchar(50),
    orderdate datetime,
    cumkind nvarchar(20),
    company_id varchar(30),
    brand_name nvarchar(50),
    disckind nvarchar(20),
    accountkind nvarchar(20),
    sale_id varchar(30),
    torderqty int,
    taffirmqty int,
    tordermoney decimal(18,2),
    gmethod bit,
    ordersuser_id varchar(30),
    ordersmemo nvarchar(500),
    opstatus nvarchar(20),
    deliverypriority nvarchar(20),
    intercondition nvarchar(50),
    mailingdate varchar(30),
    mailingnumber varchar(500),
    mailingname nvarchar(80),
    deliveryid varchar(30),
    interid varchar(30),
    solno varchar(50),
    deliperson nvarchar(50),
    linktel varchar(50),
    deliaddr nvarchar(200),
    branch_id varchar(30),
    branch_name nvarchar(100),
    saleareaname nvarchar(50),
    saleareaid varchar(30),
    companygroupname nvarchar(50),
    companygroupid varchar(30),
    saplno varchar(50),
    completedate datetime
);
create table posterdetail (
    recid int identity(1,1) primary key,
    orderslno varchar(50),
    itemno varchar(10),
    product_id varchar(50),
    orderqty int,
    affirmqty int,
    price decimal(18,2),
    ordermoney decimal(18,2),
    memo1 nvarchar(200)
);
create table peigddetail (
    recid int identity(1,1) primary key,
    peigoodlno varchar(50),
    itemno varchar(10),
    product_id varchar(50),
    peigoodqty int,
    oksendqty int,
    labelqty int,
    unlabelqty int,
    price decimal(18,2),
    oridisc decimal(18,4),
    disc decimal(18,4),
    discprice decimal(18,2),
    ifspecprice bit,
    usestockqty int,
    CartonNo varchar(30),
    skuplace varchar(50),
    memo1 nvarchar(200),
    salesItemNo varchar(20),
    peimoney decimal(18,2) not null default 0
);
create table purcheck (
    recid int identity(1,1) primary key,
    purchecklno varchar(50),
    supplier_id varchar(30),
    stock_id varchar(30),
    purcheckdate datetime,
    tpurcheckqty int,
    tokinstockqty int,
    solno varchar(50),
    saplno varchar(50),
    gmethod bit,
    purchecksuser_id varchar(30),
    memo1 nvarchar(200),
    fauditstatus nvarchar(20),
    fauditdate datetime,
    fauditsuser_id varchar(30),
    fauditmemo nvarchar(200),
    opstatus nvarchar(20),
    lnostatus nvarchar(20),
    lnokind nvarchar(20)
);
create table purcheckdetail (
    recid int identity(1,1) primary key,
    purchecklno varchar(50),
    product_id varchar(50),
    checkqty int,
    price decimal(18,2),
    disc decimal(18,4),
    okingoodqty int
);
create table BackGoodMailRecipient (
    recid int identity(1,1) primary key,
    userName nvarchar(50),
    mailAddress varchar(100)
);
create table picknote (
    picknub varchar(30) null,
    pickdate datetime null,
    completedate datetime null,
    remark nvarchar(200) null
);
create table peigdAttachment (
    peigoodlno nvarchar(100) null,
    FileName nvarchar(100) null,
    Document varbinary(max) null
);
create table peigdAttachment2 (
    peigoodlno nvarchar(100) null,
    FileName nvarchar(100) null,
    Document varbinary(max) null
);
create table peigdAttachment3 (
    peigoodlno nvarchar(100) null,
    FileName nvarchar(100) null,
    Document varbinary(max) null
);
create table peigdAttachment4 (
    peigoodlno nvarchar(100) null,
    FileName nvarchar(100) null,
    Document varbinary(max) null
);
-- a pick's or return's amounts from its lines: picked, sent, other discount (original discount price less the
-- price given) and not yet sent
create view V_PeigdPrice as
select peigoodlno, sum(peigoodqty*discprice) as sumPrice, sum(oksendqty*discprice) as sendPrice,
    sum(peigoodqty*(price*oridisc-discprice)) as otherdisc, sum((peigoodqty-oksendqty)*discprice) as difPrice
from peigddetail group by peigoodlno;
-- the trade bill that a pick or return (corptrade.solno) gave, with the bank certificate that paid it
create view V_BillList as
select corptrade.solno as RefCertificate, AccountOpenBill.BankCertificate, corptrade.trandate as BankDate,
    corptrade.tranamt as Amount, corptrade.tranqty as sumoksendqty
from corptrade left join AccountOpenBill on AccountOpenBill.peigoodlno = corptrade.solno;

-- ChooseBox
create table latentcompany (
    company_id varchar(20) null,
    company_na nvarchar(100) null
);
create table brandseries (
    series_name nvarchar(50) null,
    recid int identity(1,1) primary key,
    series_id varchar(20) null,
    brand_id varchar(20) null,
    brand_name nvarchar(50) null
);
create table salevisit (
    sale_id varchar(20) null
);
create table NewOldStyleDetail (
    客户 nvarchar(100) null
);
create table mategrp (
    mategrp_id varchar(20) null,
    mategrp_name nvarchar(50) null,
    recid int identity(1,1) primary key
);
create table convertOrder (
    mailingname nvarchar(50) null,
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
    groupkind nvarchar(20) null,
    status nvarchar(20) null,
    payStatus nvarchar(20) null,
    lastdt datetime null,
    lastuser varchar(20) null,
    remark nvarchar(200) null,
    itemscode varchar(50) null
);
create table mendorder (
    onecompany_id varchar(20) null,
    brand_name nvarchar(50) null,
    recid int identity(1,1) primary key,
    mendlno varchar(30) null,
    twocompany_id varchar(20) null,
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

-- ccsBaseService
create table suppmaterialset (
    recid int identity(1,1) primary key,
    supplier_id varchar(20) null
);
create table dpatch (
    recid int identity(1,1) primary key,
    onecompany_id varchar(20) null,
    twocompany_id varchar(20) null,
    product_id varchar(50) null,
    stock_id varchar(20) null
);
create table initialdisc (
    recid int identity(1,1) primary key,
    brand_name nvarchar(50) null,
    company_id varchar(20) null,
    disc decimal(18,2) null,
    cumkind varchar(10) null
);
create table contractbrandseries (
    recid int identity(1,1) primary key,
    brand_name nvarchar(50) null,
    contractid varchar(30) null,
    prodseries_name nvarchar(50) null,
    product_id varchar(30) null,
    contractkind nvarchar(20) null,
    pricedisc decimal(18,2) null
);
create table promobrandseries (
    recid int identity(1,1) primary key,
    brand_name nvarchar(50) null,
    promoid varchar(30) null,
    prodseries_name nvarchar(50) null,
    product_id varchar(30) null,
    pricedisc decimal(18,2) null
);
create table creditManage (
    recid int identity(1,1) primary key,
    consumer varchar(20) null,
    consumerName nvarchar(100) null,
    isLock varchar(10) null,
    creditStanding decimal(18,2) null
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
create table CreditBasicAllocat (
    recid int identity(1,1) primary key,
    CooperativeBrand nvarchar(50) null,
    StoreKind nvarchar(20) null,
    StoreLevel nvarchar(20) null,
    AverUnitPrice decimal(18,2) default 0,
    StandardShowNum int default 0
);
-- every company the program wrote, for the company seek (BaseDownLoadFilter20 FrmCompanyInfoSeek)
create view V_companylist4 as
select company_id, company_na, compkind, sale_name, area_name from company;
create table PriceConfig (
    recid int identity(1,1) primary key,
    KA varchar(10) null,
    compkind nvarchar(20) null,
    brand_id nvarchar(50) null,
    glasspflood nvarchar(50) null,
    year varchar(10) null,
    price decimal(18,2) null
);
create table ProductPicture (
    FileName nvarchar(200) null,
    Document varbinary(max) null
);
create table AreaReturnLimit (
    recid int identity(1,1) primary key,
    areaCode varchar(20) null,
    areaName nvarchar(50) null,
    peiNum int not null default 0,
    overProtectionNum int not null default 0
);
create table contractdisc (
    recid int identity(1,1) primary key,
    contractid varchar(30) null,
    contractname nvarchar(100) null,
    contractkind nvarchar(20) null,
    effstartdate datetime null,
    effenddate datetime null,
    company_id varchar(20) null,
    cumkind varchar(10) null,
    brandname nvarchar(50) null,
    contractstart varchar(30) null,
    contractend varchar(30) null
);
create table ContractDiscount (
    recid int identity(1,1) primary key,
    customer_id varchar(20) null,
    contract_id varchar(30) null,
    brand nvarchar(50) null,
    frame_type nvarchar(50) null,
    account_type nvarchar(50) null,
    payment_term nvarchar(50) null,
    rebate_index nvarchar(50) null,
    rebate_amount nvarchar(50) null,
    return_rate nvarchar(50) null,
    special_clause nvarchar(200) null,
    discount nvarchar(50) null,
    remark nvarchar(200) null
);
create table expresscompany (
    recid int identity(1,1) primary key,
    expressname nvarchar(50) null,
    expresstel varchar(50) null,
    expressman nvarchar(50) null
);
create table expressprice (
    recid int identity(1,1) primary key,
    expressname nvarchar(50) null
);
create table productType1History (
    recid int identity(1,1) primary key,
    productID varchar(30) null,
    creator nvarchar(50) null,
    creatorDate datetime null,
    productTyp1 nvarchar(20) null
);
create table promodisc (
    recid int identity(1,1) primary key,
    promoid varchar(30) null,
    promoname nvarchar(100) null,
    promokind nvarchar(20) null,
    effstartdate datetime null,
    effenddate datetime null,
    contractid varchar(30) null,
    cumkind varchar(10) null
);
create table promoareacompany (
    recid int identity(1,1) primary key,
    promoid varchar(30) null,
    city_id varchar(20) null,
    city_name nvarchar(50) null,
    company_id varchar(20) null,
    city_no int null,
    belonecompany_id varchar(20) null
);
create table rights (
    recid int identity(1,1) primary key,
    suser_id varchar(20) null,
    FunCode varchar(20) null
);
create table FunctionList (
    recid int identity(1,1) primary key,
    FunCode varchar(20) null,
    FunNameChs nvarchar(50) null
);
create table twocompany (
    recid int identity(1,1) primary key,
    twocompany_id varchar(20) null,
    twocompany_name nvarchar(100) null,
    corpaddr nvarchar(200) null
);
create table tgeneralset (
    recid int identity(1,1) primary key,
    onecompany_id varchar(20) null,
    product_id varchar(30) null,
    saleway nvarchar(20) null,
    pricgrade varchar(20) null,
    disc decimal(18,2) null,
    price decimal(18,2) null,
    arrate decimal(18,2) null,
    askno varchar(30) null,
    ifwinning int null,
    winning decimal(18,2) null
);
create table Salary (
    Year varchar(4) null,
    Month varchar(2) null,
    NO varchar(20) null,
    Name nvarchar(50) null,
    Amount decimal(18,2) null
);
create table Commision (
    Year varchar(4) null,
    Month varchar(2) null,
    NO varchar(20) null,
    Name nvarchar(50) null,
    Amount decimal(18,2) null
);

-- ccsStorageService

-- velranexOrderService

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
create table convertpoint (
    recid int identity(1,1) primary key,
    orderNo varchar(30) null,
    overallwinning int null,
    ceasewinning int null,
    subwinning int null,
    mobile varchar(20) null,
    convertdate datetime null,
    oasuser_id varchar(20) null,
    convertwinning decimal(18,2) null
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
    convertwinning int null,
    clerk_id varchar(20) null,
    sex nvarchar(4) null,
    age int null,
    birthday datetime null,
    addr nvarchar(200) null,
    soncompany_id varchar(20) null,
    uprecndate datetime null,
    winning decimal(18,2) not null default 0,
    exchangeway nvarchar(20) null,
    iflock bit not null default 0,
    lockdate varchar(20) null,
    barcode varchar(50) null,
    wx_province nvarchar(50) null,
    wx_city nvarchar(50) null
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
create table timePointSet (
    recid int identity(1,1) primary key,
    startTime varchar(20) null,
    endTime varchar(20) null,
    priority varchar(20) null,
    onecompany_id varchar(20) null,
    product_id varchar(50) null,
    multiple varchar(20) null,
    value int null,
    number int null
);
create table activityGift (
    recid int identity(1,1) primary key,
    startTime varchar(20) null,
    endTime varchar(20) null,
    multiple varchar(20) null,
    product_id varchar(50) null,
    number int null
);
create table Wx_regwinning (
    recid int identity(1,1) primary key,
    refMobile varchar(20) null,
    regMobile varchar(20) null,
    winning int null,
    regDate datetime null,
    regtype nvarchar(20) null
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

-- ccsSmsService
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
create table winningsetting (
    winningType varchar(20) null
);
create table WeiXinRegInfo (
    Mobile varchar(20) null,
    RegTime datetime null,
    GroupKind nvarchar(20) null,
    WeiXinOpenId varchar(50) null
);
create table syspass (
    email varchar(100) null
);

-- velranexMarkService: its views, here after every table they read
create view V_saleBudgetTarget as
select saleyear, salemonth, ditch as companygroupname, saleareaname, sale_id, sale_name, brand_name,
    budgetqty, budgetmoney, targetqty, targetmoney, 0 as saleqty, 0 as saleamt
from salesbudgettarget
union all
select convert(varchar(4), peigdno.completedate, 120), substring(convert(varchar(7), peigdno.completedate, 120), 6, 2),
    peigdno.companygroupname, peigdno.saleareaname, peigdno.sale_id,
    (select top 1 suser_name from suser where suser_id = peigdno.sale_id), peigdno.brand_name, 0, 0, 0, 0,
    case when peigdno.lnokind in ('退货验收', '发货撤消') then -peigddetail.oksendqty else peigddetail.oksendqty end,
    case when peigdno.lnokind in ('退货验收', '发货撤消') then -1 else 1 end * peigddetail.oksendqty * peigddetail.price * peigddetail.disc
from peigdno join peigddetail on peigdno.peigoodlno = peigddetail.peigoodlno
where peigdno.lnokind in ('发货配货', '退货撤消', '退货验收', '发货撤消') and peigdno.opstatus = '已完成'
    and peigdno.accountkind <> '寄卖' and peigdno.disckind in ('正价', '促销');
create view V_SaleAnalyse as
select saleyear, salemonth, companygroupname as companygrupname, saleareaname, sale_id, sale_name, brand_name,
    budgetqty, budgetmoney, targetqty, targetmoney, saleqty, saleamt
from V_saleBudgetTarget;
create view V_CompanyStock as
select product.product_id, product.productyear, product.brand_name, product.prodseries_name, product.prodkind_name,
    product.modelm, product.colors, s.ableStock, ProductAmound.Producting
from product
left join (select product_id, sum(beginventory) as ableStock from corpstorage group by product_id) as s on s.product_id = product.product_id
left join ProductAmound on ProductAmound.Material = product.product_id;

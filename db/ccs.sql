-- The main database (cDbfName): the tables and views the services read and write.
-- ChooseBox
create table company (
    company_id varchar(20) null,
    company_na nvarchar(100) null,
    compkind nvarchar(20) null,
    busikind nvarchar(20) null,
    mothercompany_id varchar(20) null,
    company_no int null,
    company_h int null,
    area_id varchar(20) null,
    suser_id varchar(20) null
);
create table latentcompany (
    company_id varchar(20) null,
    company_na nvarchar(100) null
);
create table product (
    product_id varchar(30) null,
    productyear varchar(10) null,
    prodkind_name nvarchar(50) null,
    brand_id varchar(20) null,
    brand_name nvarchar(50) null,
    prodseries_name nvarchar(50) null,
    modelm nvarchar(50) null,
    colors nvarchar(50) null,
    colordescrip nvarchar(100) null
);
create table brand (
    brand_id varchar(20) null,
    brand_name nvarchar(50) null
);
create table brandseries (
    series_name nvarchar(50) null
);
create table suser (
    suser_id varchar(20) null,
    suser_name nvarchar(50) null,
    suser_no int null,
    suser_h int null,
    parentna nvarchar(20) null,
    remark nvarchar(50) null,
    parentid varchar(20) null
);
create table compright (
    suser_id varchar(20) null,
    area_no int null
);
create table salevisit (
    sale_id varchar(20) null
);
create table SParaDictionary (
    paraId int null,
    parament nvarchar(100) null,
    paratype nvarchar(50) null
);
create table stock (
    stock_id varchar(20) null,
    stock_name nvarchar(50) null
);
create table supplier (
    supplier_id varchar(20) null,
    supplier_na nvarchar(100) null
);
create table NewOldStyleDetail (
    客户 nvarchar(100) null
);
create table mategrp (
    mategrp_id varchar(20) null,
    mategrp_name nvarchar(50) null
);
create table convertOrder (
    mailingname nvarchar(50) null
);
create table peigdno (
    lnokind nvarchar(20) null
);
create table orders (
    delivdate datetime null
);
create table mendorder (
    onecompany_id varchar(20) null,
    brand_name nvarchar(50) null
);

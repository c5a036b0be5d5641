-- NetDiskPRJ: the tables that the DAL reads and writes (SQL Server, T-SQL).

CREATE TABLE t_Entity (
    FEntityNo nvarchar(30) NOT NULL PRIMARY KEY,
    FEntityName nvarchar(80) NULL,
    FSerialNo nvarchar(50) NULL,
    FStartDate datetime NULL,
    FUnitLeader nvarchar(20) NULL,
    FUnitTel nvarchar(40) NULL,
    FLinker nvarchar(20) NULL,
    FLinkerMobile nvarchar(40) NULL,
    FLinkerTel nvarchar(40) NULL,
    FAppVer nvarchar(20) NULL,
    FDBVer nvarchar(20) NULL,
    FShortName nvarchar(20) NULL,
    FBankOpenName nvarchar(80) NULL,
    FBankName nvarchar(80) NULL,
    FBankNo varchar(30) NULL,
    FExemptionAmount decimal(18, 2) NULL,
    FAddress nvarchar(80) NULL
);

CREATE TABLE t_PrvUser (
    FLogID nvarchar(30) NOT NULL PRIMARY KEY,
    FUserName nvarchar(30) NULL,
    Fpassword nvarchar(255) NULL,
    FLastLoginTime datetime NULL,
    FLastLoginIPAddr nvarchar(15) NULL,
    FLoginCnt decimal(9, 0) NOT NULL DEFAULT 0,
    FProhibitLogin varchar(1) NULL,
    FForeverAvailable varchar(1) NULL,
    FAvailableDate datetime NULL,
    FAppVersionNo varchar(30) NULL
);

CREATE TABLE t_PrvUserGroup (
    FLogID nvarchar(30) NOT NULL,
    FGroupNo nvarchar(10) NOT NULL,
    CONSTRAINT PK_t_PrvUserGroup PRIMARY KEY (FLogID, FGroupNo)
);

CREATE TABLE t_PrvAllowData (
    FTaxUnitCd nvarchar(16) NOT NULL,
    FLogID nvarchar(30) NOT NULL,
    CONSTRAINT PK_t_PrvAllowData PRIMARY KEY (FLogID, FTaxUnitCd)
);

CREATE TABLE t_PrvGroup (
    FGroupNo nvarchar(10) NOT NULL PRIMARY KEY,
    FGroupName nvarchar(50) NULL,
    FNote nvarchar(255) NULL
);

CREATE TABLE t_PrvGrpMenu (
    FMenuItemName varchar(255) NOT NULL,
    FGroupNo nvarchar(10) NOT NULL,
    CONSTRAINT PK_t_PrvGrpMenu PRIMARY KEY (FGroupNo, FMenuItemName)
);

CREATE TABLE apscattbl (
    aps_tnam nvarchar(255) NOT NULL PRIMARY KEY,
    aps_cmnt nvarchar(255) NULL
);

CREATE TABLE apscatcol (
    aps_tnam nvarchar(255) NOT NULL,
    aps_cnam nvarchar(255) NOT NULL,
    aps_order int NULL,
    aps_defname nvarchar(255) NULL,
    aps_usrname nvarchar(255) NULL,
    aps_require decimal(1, 0) NULL,
    aps_def_require decimal(1, 0) NULL,
    aps_display decimal(1, 0) NULL,
    aps_default nvarchar(255) NULL,
    aps_sys_default decimal(1, 0) NULL,
    FIsChangeTrack varchar(1) NULL,
    aps_defhdr nvarchar(255) NULL,
    aps_usrhdr nvarchar(255) NULL,
    CONSTRAINT PK_apscatcol PRIMARY KEY (aps_tnam, aps_cnam)
);

CREATE TABLE t_apslogrec (
    seq_id decimal(9, 0) IDENTITY(1,1) NOT NULL PRIMARY KEY,
    start_time datetime NULL,
    over_time datetime NULL,
    logname char(8) NULL,
    operator varchar(60) NULL,
    ip_addr varchar(20) NULL,
    computername varchar(255) NULL,
    FEntityNo nvarchar(30) NULL
);

CREATE TABLE t_InfoUpdateFieldLog (
    FUpdateID decimal(18, 0) IDENTITY(1,1) NOT NULL PRIMARY KEY,
    FFieldName varchar(60) NULL,
    FUpdateDate datetime NULL,
    FOldContent nvarchar(255) NULL,
    FNewContent nvarchar(255) NULL,
    FInfoSourceID nvarchar(50) NULL,
    FUpdLogID nvarchar(30) NULL,
    FUpdUserName nvarchar(30) NULL,
    FTableName varchar(255) NULL
);

CREATE TABLE t_RptTemplate (
    FRptTemplateID decimal(9, 0) IDENTITY(1,1) NOT NULL PRIMARY KEY,
    FTitle nvarchar(80) NULL,
    FFilename nvarchar(255) NULL,
    FContent nvarchar(max) NULL,
    FRptTemplateClassNo nvarchar(20) NULL,
    FLastUpdDate datetime NULL,
    FVersion nvarchar(50) NULL,
    FIsForceUpdate nvarchar(20) NULL
);

CREATE TABLE t_RptTemplateClass (
    FRptTemplateClassNo nvarchar(20) NOT NULL PRIMARY KEY,
    FParentRptTemplateClassNo nvarchar(20) NULL,
    FRptTemplateName nvarchar(80) NULL,
    FFlag nvarchar(1) NULL,
    FStdTemplateFileName nvarchar(255) NULL
);

CREATE TABLE t_SmallFundYearBal (
    FYear decimal(5, 0) NOT NULL PRIMARY KEY,
    FBalAmount decimal(18, 2) NULL
);

CREATE TABLE t_SysBillList (
    FBillID int NOT NULL PRIMARY KEY,
    FBillName nvarchar(50) NULL,
    FPrefix varchar(25) NULL,
    FPostfix varchar(25) NULL,
    FStartID decimal(18, 0) NULL,
    Fcont nvarchar(50) NULL,
    FBillLen int NULL,
    Ffillwith nvarchar(1) NULL,
    FTableName nvarchar(50) NULL,
    FField nvarchar(50) NULL,
    FhandInput varchar(1) NULL,
    FModifyOperator varchar(1) NULL,
    FpreLen int NULL
);

CREATE TABLE t_SysParam (
    FParamNo nvarchar(30) NOT NULL PRIMARY KEY,
    FParamName nvarchar(50) NULL,
    FValue nvarchar(255) NULL,
    FNote nvarchar(255) NULL
);

-- the tables that the KPI report (PrvUser.GetKPIReport) counts
CREATE TABLE t_TaxPayer (
    FTaxUnitCd nvarchar(16) NOT NULL PRIMARY KEY,
    FInputUserName nvarchar(30) NULL,
    FInputDate datetime NULL,
    FUpdUserName nvarchar(30) NULL,
    FUpdDate datetime NULL
);

CREATE TABLE t_Project (
    FProjectID nvarchar(50) NOT NULL PRIMARY KEY,
    FInputUserName nvarchar(30) NULL,
    FInputDate datetime NULL,
    FUpdUserName nvarchar(30) NULL,
    FUpdDate datetime NULL
);

CREATE TABLE t_TaxPreForm (
    FBillNo nvarchar(30) NOT NULL PRIMARY KEY,
    FInputUserName nvarchar(30) NULL,
    FInputDate datetime NULL
);

CREATE TABLE t_TaxForm (
    FBillNo nvarchar(30) NOT NULL PRIMARY KEY,
    FInvalidUserName nvarchar(30) NULL,
    FInvalidDate datetime NULL,
    FRedUserName nvarchar(30) NULL,
    FRedDate datetime NULL
);

CREATE TABLE t_InvoiceForm (
    FBillNo nvarchar(30) NOT NULL PRIMARY KEY,
    FInputUserName nvarchar(30) NULL,
    FInputDate datetime NULL,
    FInvalidUserName nvarchar(30) NULL,
    FInvalidDate datetime NULL,
    FRedUserName nvarchar(30) NULL,
    FRedDate datetime NULL
);

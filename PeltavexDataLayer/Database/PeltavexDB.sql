-- Peltavex database: every table and column that the data layer's SQL reads or writes.
-- T-SQL; run statement by statement (no GO). Tables that no code here writes (reference data of the
-- wider program) are created empty.

-- Academy

CREATE TABLE tbl_Term (
    IdTerm INT IDENTITY(1,1) PRIMARY KEY,
    TermName NVARCHAR(100) NOT NULL,
    StartDate NVARCHAR(10) NULL,
    EndDate NVARCHAR(10) NULL,
    IsActive BIT NOT NULL DEFAULT 0,
    Description NVARCHAR(500) NULL,
    UserNew NVARCHAR(50) NULL,
    DateNew DATETIME NULL,
    UserEdit NVARCHAR(50) NULL,
    DateEdit DATETIME NULL
);

CREATE TABLE tbl_Class (
    IdClass INT IDENTITY(1,1) PRIMARY KEY,
    IdTerm INT NOT NULL,
    ClassCode NVARCHAR(50) NULL,
    ClassName NVARCHAR(200) NOT NULL,
    IdTeacher INT NULL,
    Capacity INT NOT NULL DEFAULT 0,
    TotalSessions INT NOT NULL DEFAULT 0,
    TuitionFee DECIMAL(18,2) NOT NULL DEFAULT 0,
    StartDate NVARCHAR(10) NULL,
    EndDate NVARCHAR(10) NULL,
    IsActive BIT NOT NULL DEFAULT 1,
    Description NVARCHAR(500) NULL,
    UserNew NVARCHAR(50) NULL,
    DateNew DATETIME NULL,
    UserEdit NVARCHAR(50) NULL,
    DateEdit DATETIME NULL
);

CREATE TABLE tbl_ClassSchedule (
    IdClass INT NOT NULL,
    DayOfWeek NVARCHAR(20) NOT NULL,
    StartTime NVARCHAR(10) NULL,
    EndTime NVARCHAR(10) NULL,
    IsActive BIT NOT NULL DEFAULT 1
);

CREATE TABLE tbl_ClassSession (
    IdSession INT IDENTITY(1,1) PRIMARY KEY,
    IdClass INT NOT NULL,
    SessionNo INT NOT NULL,
    SessionDate NVARCHAR(10) NULL,
    DayOfWeek NVARCHAR(20) NULL,
    StartTime NVARCHAR(10) NULL,
    EndTime NVARCHAR(10) NULL,
    SessionStatus TINYINT NOT NULL DEFAULT 1,
    IsActive BIT NOT NULL DEFAULT 1,
    UserEdit NVARCHAR(50) NULL,
    DateEdit DATETIME NULL
);

CREATE TABLE ComTaghvimKari (
    rozTaghvimShamsi NVARCHAR(10) NOT NULL,
    rozTaghvimMiladi DATETIME NOT NULL,
    nameRoz NVARCHAR(20) NULL,
    isFriday BIT NOT NULL DEFAULT 0,
    isHoliday BIT NOT NULL DEFAULT 0
);

CREATE TABLE Edu_Enrollment (
    IdEnrollment BIGINT IDENTITY(1,1) PRIMARY KEY,
    IdClass INT NOT NULL,
    IdPerson INT NOT NULL,
    RegisterDate VARCHAR(10) NULL,
    EnrollmentDate VARCHAR(10) NULL,
    BaseAmount DECIMAL(18,2) NOT NULL DEFAULT 0,
    FinalAmount DECIMAL(18,2) NOT NULL DEFAULT 0,
    Description NVARCHAR(500) NULL,
    IsActive BIT NOT NULL DEFAULT 1,
    UserNew NVARCHAR(50) NULL,
    DateNew DATETIME NULL,
    UserEdit NVARCHAR(50) NULL,
    DateEdit DATETIME NULL
);

CREATE TABLE Edu_EnrollmentItem (
    IdEnrollmentItem BIGINT IDENTITY(1,1) PRIMARY KEY,
    IdEnrollment BIGINT NOT NULL,
    IdFinancialItem INT NOT NULL,
    BaseAmount DECIMAL(18,2) NOT NULL DEFAULT 0,
    CalculationValue DECIMAL(18,2) NOT NULL DEFAULT 0,
    Amount DECIMAL(18,2) NOT NULL DEFAULT 0,
    CalculationOrder SMALLINT NOT NULL DEFAULT 0,
    EffectType TINYINT NOT NULL,
    CalculationType TINYINT NOT NULL,
    IsMandatory BIT NOT NULL DEFAULT 0,
    Description NVARCHAR(500) NULL,
    IsActive BIT NOT NULL DEFAULT 1,
    UserNew NVARCHAR(50) NULL,
    DateNew DATETIME NULL,
    UserEdit NVARCHAR(50) NULL,
    DateEdit DATETIME NULL
);

CREATE TABLE Edu_ClassFinancialItem (
    IdClassFinancialItem BIGINT IDENTITY(1,1) PRIMARY KEY,
    IdClass INT NOT NULL,
    IdFinancialItem INT NOT NULL,
    CalculationValue DECIMAL(18,2) NOT NULL DEFAULT 0,
    Description NVARCHAR(500) NULL,
    IsActive BIT NOT NULL DEFAULT 1,
    UserNew NVARCHAR(50) NULL,
    DateNew DATETIME NULL,
    UserEdit NVARCHAR(50) NULL,
    DateEdit DATETIME NULL
);

CREATE TABLE Edu_Attendance (
    IdAttendance BIGINT IDENTITY(1,1) PRIMARY KEY,
    IdSession INT NOT NULL,
    IdEnrollment BIGINT NOT NULL,
    AttendanceStatus TINYINT NOT NULL,
    Description NVARCHAR(500) NULL,
    IsActive BIT NOT NULL DEFAULT 1,
    UserNew NVARCHAR(50) NULL,
    DateNew DATETIME NULL,
    UserEdit NVARCHAR(50) NULL,
    DateEdit DATETIME NULL
);

-- Common

CREATE TABLE Com_FinancialItem (
    IdFinancialItem INT IDENTITY(1,1) PRIMARY KEY,
    Name NVARCHAR(200) NOT NULL,
    EffectType TINYINT NOT NULL,
    CalculationType TINYINT NOT NULL,
    CalculationOrder SMALLINT NOT NULL DEFAULT 0,
    ApplyToBaseAmountOnly BIT NOT NULL DEFAULT 0,
    IncludeInDiscount BIT NOT NULL DEFAULT 0,
    IncludeInTax BIT NOT NULL DEFAULT 0,
    IsMandatory BIT NOT NULL DEFAULT 0,
    IsSystem BIT NOT NULL DEFAULT 0,
    Description NVARCHAR(500) NULL,
    IsActive BIT NOT NULL DEFAULT 1,
    UserNew NVARCHAR(50) NULL,
    DateNew DATETIME NULL,
    UserEdit NVARCHAR(50) NULL,
    DateEdit DATETIME NULL
);

CREATE TABLE ComTableFont (
    NumberSoft INT NOT NULL,
    NumberForm INT NOT NULL,
    NumberSection INT NOT NULL,
    NameFont NVARCHAR(100) NULL,
    SizeFont FLOAT NULL,
    TypeFont NVARCHAR(50) NULL,
    ColorFont NVARCHAR(50) NULL
);

CREATE TABLE tbl_Item (
    IdDesc INT IDENTITY(1,1) PRIMARY KEY,
    DescItem NVARCHAR(200) NULL,
    ItemFound INT NULL
);

CREATE TABLE App_Setting (
    ValCodeSoft INT NOT NULL,
    SaleMali INT NOT NULL,
    SettingKey NVARCHAR(150) NOT NULL,
    SettingValue NVARCHAR(MAX) NULL,
    UserNew NVARCHAR(50) NULL,
    DateNew DATETIME NULL,
    UserEdit NVARCHAR(50) NULL,
    DateEdit DATETIME NULL
);

-- Communication

CREATE TABLE Com_CommunicationAutomationExecution (
    IdCommunicationAutomationExecution BIGINT IDENTITY(1,1) PRIMARY KEY,
    AutomationKey NVARCHAR(100) NOT NULL,
    ReferenceTypeKey NVARCHAR(50) NOT NULL,
    ReferenceId NVARCHAR(50) NOT NULL,
    LastExecutedAt DATETIME NOT NULL,
    ExecutionCount INT NOT NULL DEFAULT 0,
    IsActive BIT NOT NULL DEFAULT 1,
    CreateDate DATETIME NOT NULL DEFAULT (GETDATE()),
    CreateUser NVARCHAR(50) NULL,
    ModifyDate DATETIME NULL,
    ModifyUser NVARCHAR(50) NULL
);

CREATE TABLE CompanyBaseInfo (
    txtName NVARCHAR(200) NULL,
    txtNameModir NVARCHAR(200) NULL,
    txtCodeMelliModir NVARCHAR(20) NULL,
    txtEmailModir NVARCHAR(100) NULL,
    txtMobile NVARCHAR(20) NULL,
    txtTel NVARCHAR(50) NULL,
    txtCodeEghtesadi NVARCHAR(50) NULL,
    txtEmailCo NVARCHAR(100) NULL,
    txtShenaseMelli NVARCHAR(50) NULL,
    txtWebSite NVARCHAR(200) NULL,
    txtCodeSabt NVARCHAR(50) NULL,
    txtAddress NVARCHAR(500) NULL,
    txtOstan NVARCHAR(100) NULL,
    txtSharestan NVARCHAR(100) NULL,
    txtShar NVARCHAR(100) NULL,
    CodePosti NVARCHAR(20) NULL,
    CodeMaliyati NVARCHAR(50) NULL
);

CREATE TABLE Com_CommunicationEvent (
    IdCommunicationEvent INT IDENTITY(1,1) PRIMARY KEY,
    EventKey NVARCHAR(150) NOT NULL,
    EventTitle NVARCHAR(200) NULL,
    Description NVARCHAR(500) NULL,
    IsActive BIT NOT NULL DEFAULT 1,
    CreateDate DATETIME NOT NULL DEFAULT (GETDATE()),
    CreateUser NVARCHAR(50) NULL,
    EditDate DATETIME NULL,
    EditUser NVARCHAR(50) NULL
);

CREATE TABLE Com_CommunicationLog (
    IdCommunicationLog BIGINT IDENTITY(1,1) PRIMARY KEY,
    IdCommunicationQueue BIGINT NOT NULL,
    AttemptNo SMALLINT NOT NULL DEFAULT 1,
    ProviderKey NVARCHAR(50) NULL,
    StartedAt DATETIME NOT NULL,
    FinishedAt DATETIME NULL,
    IsSuccess BIT NOT NULL DEFAULT 0,
    ProviderMessageId NVARCHAR(100) NULL,
    ProviderStatusCode NVARCHAR(50) NULL,
    ResultMessage NVARCHAR(MAX) NULL,
    RawResponse NVARCHAR(MAX) NULL,
    CreateDate DATETIME NOT NULL DEFAULT (GETDATE())
);

CREATE TABLE Com_CommunicationProvider (
    IdCommunicationProvider INT IDENTITY(1,1) PRIMARY KEY,
    ProviderKey NVARCHAR(50) NOT NULL,
    ProviderTitle NVARCHAR(150) NULL,
    ChannelKey NVARCHAR(30) NOT NULL,
    MessagesPerMinute INT NOT NULL DEFAULT 0,
    Description NVARCHAR(500) NULL,
    IsActive BIT NOT NULL DEFAULT 1,
    CreatedAt DATETIME NOT NULL DEFAULT (GETDATE()),
    CreatedBy NVARCHAR(50) NULL,
    UpdatedAt DATETIME NULL,
    UpdatedBy NVARCHAR(50) NULL
);

CREATE TABLE Com_CommunicationProviderEndpoint (
    IdCommunicationProviderEndpoint INT IDENTITY(1,1) PRIMARY KEY,
    IdCommunicationProvider INT NOT NULL,
    EndpointTitle NVARCHAR(150) NOT NULL,
    BaseUrl NVARCHAR(500) NOT NULL,
    Priority SMALLINT NOT NULL DEFAULT 1,
    IsDefault BIT NOT NULL DEFAULT 0,
    IsActive BIT NOT NULL DEFAULT 1,
    Description NVARCHAR(500) NULL,
    CreatedAt DATETIME NOT NULL DEFAULT (GETDATE()),
    CreatedBy NVARCHAR(50) NULL,
    UpdatedAt DATETIME NULL,
    UpdatedBy NVARCHAR(50) NULL
);

CREATE TABLE Com_CommunicationProviderSetting (
    IdCommunicationProviderSetting BIGINT IDENTITY(1,1) PRIMARY KEY,
    IdCommunicationProvider INT NOT NULL,
    SettingKey NVARCHAR(100) NOT NULL,
    SettingValue NVARCHAR(MAX) NULL,
    IsSecret BIT NOT NULL DEFAULT 0,
    Description NVARCHAR(500) NULL,
    CreatedAt DATETIME NOT NULL DEFAULT (GETDATE()),
    UpdatedAt DATETIME NULL
);

CREATE TABLE Com_CommunicationQueue (
    IdCommunicationQueue BIGINT IDENTITY(1,1) PRIMARY KEY,
    CorrelationId UNIQUEIDENTIFIER NULL,
    RuleId INT NOT NULL DEFAULT 0,
    TemplateId INT NOT NULL DEFAULT 0,
    EventKey NVARCHAR(150) NULL,
    ReferenceTypeKey NVARCHAR(50) NULL,
    ReferenceId NVARCHAR(50) NULL,
    ChannelKey NVARCHAR(30) NULL,
    ProviderKey NVARCHAR(50) NULL,
    SenderNumber NVARCHAR(30) NULL,
    RecipientAddress NVARCHAR(200) NULL,
    RecipientName NVARCHAR(200) NULL,
    Subject NVARCHAR(500) NULL,
    Body NVARCHAR(MAX) NULL,
    Priority INT NOT NULL DEFAULT 100,
    Status TINYINT NOT NULL DEFAULT 0,
    RetryCount INT NOT NULL DEFAULT 0,
    CreatedAt DATETIME NOT NULL DEFAULT (GETDATE()),
    ScheduledAt DATETIME NULL,
    ProcessingAt DATETIME NULL,
    SentAt DATETIME NULL,
    LastError NVARCHAR(MAX) NULL
);

CREATE TABLE Com_CommunicationRule (
    IdCommunicationRule INT IDENTITY(1,1) PRIMARY KEY,
    IdCommunicationEvent INT NOT NULL,
    RuleTitle NVARCHAR(200) NULL,
    ChannelKey NVARCHAR(30) NULL,
    IdCommunicationTemplate INT NOT NULL,
    ProviderKey NVARCHAR(50) NULL,
    Priority SMALLINT NOT NULL DEFAULT 100,
    IsActive BIT NOT NULL DEFAULT 1,
    Description NVARCHAR(500) NULL,
    CreateDate DATETIME NOT NULL DEFAULT (GETDATE()),
    CreateUser NVARCHAR(50) NULL,
    EditDate DATETIME NULL,
    EditUser NVARCHAR(50) NULL
);

CREATE TABLE Com_CommunicationRuleRecipient (
    IdCommunicationRuleRecipient INT IDENTITY(1,1) PRIMARY KEY,
    IdCommunicationRule INT NOT NULL,
    RecipientKey NVARCHAR(100) NOT NULL,
    IsActive BIT NOT NULL DEFAULT 1,
    Description NVARCHAR(500) NULL,
    CreateDate DATETIME NOT NULL DEFAULT (GETDATE()),
    CreateUser NVARCHAR(50) NULL,
    EditDate DATETIME NULL,
    EditUser NVARCHAR(50) NULL
);

CREATE TABLE Com_CommunicationSender (
    IdCommunicationSender INT IDENTITY(1,1) PRIMARY KEY,
    IdCommunicationProvider INT NOT NULL,
    ChannelKey NVARCHAR(30) NULL,
    SenderNumber NVARCHAR(30) NOT NULL,
    SenderTitle NVARCHAR(150) NULL,
    UsageType NVARCHAR(50) NULL,
    IsDefault BIT NOT NULL DEFAULT 0,
    IsActive BIT NOT NULL DEFAULT 1,
    Description NVARCHAR(500) NULL,
    CreatedAt DATETIME NOT NULL DEFAULT (GETDATE()),
    CreatedBy NVARCHAR(50) NULL,
    UpdatedAt DATETIME NULL,
    UpdatedBy NVARCHAR(50) NULL
);

CREATE TABLE Com_CommunicationTemplate (
    IdCommunicationTemplate INT IDENTITY(1,1) PRIMARY KEY,
    IdCommunicationEvent INT NOT NULL,
    TemplateKey NVARCHAR(150) NULL,
    TemplateTitle NVARCHAR(200) NULL,
    SubjectTemplate NVARCHAR(500) NULL,
    BodyTemplate NVARCHAR(MAX) NULL,
    Description NVARCHAR(500) NULL,
    ChannelKey NVARCHAR(30) NULL,
    IsSystem BIT NOT NULL DEFAULT 0,
    IsActive BIT NOT NULL DEFAULT 1,
    CreateDate DATETIME NOT NULL DEFAULT (GETDATE()),
    CreateUser NVARCHAR(50) NULL,
    EditDate DATETIME NULL,
    EditUser NVARCHAR(50) NULL
);

CREATE TABLE Laundry_Factor (
    FactorID INT IDENTITY(1,1) PRIMARY KEY,
    FactorNumber NVARCHAR(50) NULL,
    CustomerName NVARCHAR(200) NULL,
    CustomerMobile NVARCHAR(20) NULL,
    DateTimeAmadeh DATETIME NULL,
    FlagDel BIT NULL,
    FlagAmadeh BIT NULL,
    chkTahvil BIT NULL
);

CREATE TABLE Sms_Base (
    UserName NVARCHAR(100) NULL,
    Password NVARCHAR(100) NULL,
    NumberPanel NVARCHAR(50) NULL,
    AddressPanel NVARCHAR(500) NULL,
    NumberKhadamati NVARCHAR(50) NULL,
    txtApiKey NVARCHAR(200) NULL
);

CREATE TABLE ResSmsSet (
    IdSmsSet INT IDENTITY(1,1) PRIMARY KEY,
    chkSmsOn BIT NULL,
    chkSmsFactor BIT NULL,
    chkSmsEshterak BIT NULL,
    chkItemFactor BIT NULL,
    chkCurFactor BIT NULL,
    chkNameRes BIT NULL,
    txtTimeAs NVARCHAR(10) NULL,
    txtTimeTa NVARCHAR(10) NULL,
    chkSmsPeyk BIT NULL,
    txtDescPeyk NVARCHAR(500) NULL,
    chkSmsTavalod BIT NULL,
    txtDescTavalod NVARCHAR(500) NULL,
    chkThanks BIT NULL,
    txtDescThanks NVARCHAR(500) NULL,
    chkDelFactor BIT NULL,
    chkEdit BIT NULL,
    chkSumForosh BIT NULL,
    chkYadavari BIT NULL,
    txtDayYadavari INT NULL,
    txtDescYadavari NVARCHAR(500) NULL,
    cmbShivehErsal NVARCHAR(50) NULL,
    txtDescEshterak NVARCHAR(500) NULL,
    cmbRavesh NVARCHAR(50) NULL
);

INSERT INTO ResSmsSet (chkSmsOn) VALUES (0);

-- Financial

CREATE TABLE KhaBank (
    IdBank INT IDENTITY(1,1) PRIMARY KEY,
    BankName NVARCHAR(200) NOT NULL
);

CREATE TABLE KhaHesab (
    CodeHesab INT IDENTITY(1,1) PRIMARY KEY,
    R_CodeBank INT NOT NULL,
    NoeHesab NVARCHAR(100) NULL,
    ShomarhHesab NVARCHAR(50) NULL,
    HesabMasdod BIT NOT NULL DEFAULT 0,
    chkPoz BIT NOT NULL DEFAULT 0,
    NamePozH NVARCHAR(100) NULL
);

CREATE TABLE KhaNoeVariz (
    IdVariz INT IDENTITY(1,1) PRIMARY KEY,
    NoeVariz NVARCHAR(100) NOT NULL
);

CREATE TABLE KhaVarizHesab (
    IdVariz BIGINT IDENTITY(1,1) PRIMARY KEY,
    R_Hesab INT NOT NULL,
    DateVariz NVARCHAR(10) NULL,
    MablaghVariz FLOAT NOT NULL DEFAULT 0,
    Babat NVARCHAR(500) NULL,
    NameVariz NVARCHAR(200) NULL,
    R_CodeVariz INT NULL,
    NoeVariz NVARCHAR(100) NULL,
    ShomarehSanadVariz NVARCHAR(100) NULL,
    BankName NVARCHAR(200) NULL,
    IsSandoq BIT NULL,
    IdSandoq BIGINT NULL
);

CREATE TABLE tbl_Sandoq (
    IdSandoq BIGINT IDENTITY(1,1) PRIMARY KEY,
    R_Id BIGINT NULL,
    txtDateHazineh NVARCHAR(10) NULL,
    txtCurHazineh FLOAT NOT NULL DEFAULT 0,
    cmbVajeh NVARCHAR(100) NULL,
    cmbDaryaft NVARCHAR(100) NULL,
    txtKart NVARCHAR(100) NULL,
    UserNameNew NVARCHAR(50) NULL,
    DateNew DATETIME NULL,
    UserCodeNew INT NULL,
    R_Markaz INT NULL,
    txtDescHazineh NVARCHAR(500) NULL,
    FlagClose BIT NULL,
    cmbNoe NVARCHAR(100) NULL,
    txtCodeAmelHazineh FLOAT NULL,
    txtNameAmelHazineh NVARCHAR(200) NULL
);

CREATE TABLE Fin_TransactionReference (
    FinancialTypeKey NVARCHAR(30) NOT NULL,
    FinancialId BIGINT NOT NULL,
    ReferenceTypeKey NVARCHAR(50) NOT NULL,
    ReferenceId BIGINT NOT NULL,
    Description NVARCHAR(500) NULL,
    IsActive BIT NOT NULL DEFAULT 1,
    UserNew NVARCHAR(50) NULL,
    DateNew DATETIME NULL
);

-- GridLayout

CREATE TABLE App_GridColumnSetting (
    Id INT IDENTITY(1,1) PRIMARY KEY,
    UserId INT NOT NULL,
    GridKey NVARCHAR(100) NOT NULL,
    ColumnName NVARCHAR(100) NOT NULL,
    HeaderText NVARCHAR(200) NULL,
    Visible BIT NOT NULL DEFAULT 1,
    DisplayIndex INT NOT NULL DEFAULT 0,
    Width INT NOT NULL DEFAULT 0,
    IsLocked BIT NOT NULL DEFAULT 0,
    IsSystemColumn BIT NOT NULL DEFAULT 0
);

-- Person

CREATE TABLE tbl_Moshtarek (
    IdMoshtarek INT IDENTITY(1,1) PRIMARY KEY,
    DateEshterak NVARCHAR(10) NULL,
    CodeMoshtarek FLOAT NULL,
    NameMoshtarek NVARCHAR(200) NULL,
    FirstName NVARCHAR(100) NULL,
    LastName NVARCHAR(100) NULL,
    CompanyName NVARCHAR(200) NULL,
    PersonType TINYINT NULL,
    Telphone NVARCHAR(50) NULL,
    Mobile NVARCHAR(20) NULL,
    Address NVARCHAR(500) NULL,
    Mantagheh NVARCHAR(100) NULL,
    Nahiyeh NVARCHAR(100) NULL,
    DescMoshtarek NVARCHAR(500) NULL,
    DateTavolad NVARCHAR(10) NULL,
    CodeMelli NVARCHAR(20) NULL,
    NationalId NVARCHAR(20) NULL,
    codeEkhesadi NVARCHAR(50) NULL,
    DescForUser NVARCHAR(500) NULL,
    TakhfifDarsad FLOAT NULL,
    AddDarsad FLOAT NULL,
    chkCurVizheh BIT NULL,
    chkCurArzan BIT NULL,
    cmbGender NVARCHAR(10) NULL,
    txtKartNumber NVARCHAR(50) NULL,
    txtOstan NVARCHAR(100) NULL,
    txtSharestan NVARCHAR(100) NULL,
    txtShar NVARCHAR(100) NULL,
    CodePosti NVARCHAR(20) NULL,
    CodeHesabdari NVARCHAR(50) NULL,
    DescCodeHesabdari NVARCHAR(500) NULL,
    CodeDasteh1 INT NULL,
    CodeDasteh2 INT NULL,
    Email NVARCHAR(100) NULL,
    Website NVARCHAR(200) NULL,
    Image VARBINARY(MAX) NULL,
    UserNew NVARCHAR(50) NULL,
    DateNew NVARCHAR(50) NULL,
    UserEdit NVARCHAR(50) NULL,
    DateEdit NVARCHAR(50) NULL,
    IsGood BIT NULL,
    IsBad BIT NULL,
    IsRaked BIT NULL,
    CurHamle FLOAT NULL,
    txtAge INT NULL,
    cmbDasteh1 NVARCHAR(100) NULL,
    cmbDasteh2 NVARCHAR(100) NULL
);

CREATE TABLE tbl_MoshtarekSubTel (
    IdSubMoshtarek INT IDENTITY(1,1) PRIMARY KEY,
    R_IdMoshtarek INT NULL,
    PhoneType INT NULL,
    SubName NVARCHAR(200) NULL,
    TelMoshtarek NVARCHAR(50) NULL,
    IsPrimary BIT NOT NULL DEFAULT 0
);

CREATE TABLE tbl_MoshtarekSubAddress (
    IdSubMoshtarek INT IDENTITY(1,1) PRIMARY KEY,
    R_IdMoshtarek INT NULL,
    AddressSend NVARCHAR(500) NULL,
    IsPrimary BIT NOT NULL DEFAULT 0
);

CREATE TABLE tbl_Role (
    IdRole INT IDENTITY(1,1) PRIMARY KEY,
    RoleKey NVARCHAR(50) NOT NULL,
    RoleName NVARCHAR(100) NOT NULL,
    IsActive BIT NOT NULL DEFAULT 1,
    Description NVARCHAR(500) NULL
);

CREATE TABLE tbl_MoshtarekRole (
    IdMoshtarek INT NOT NULL,
    IdRole INT NOT NULL,
    IsActive BIT NOT NULL DEFAULT 1
);

-- Restaurant

CREATE TABLE Res_tblTypeMenu (
    IdMenu INT IDENTITY(1,1) PRIMARY KEY,
    Olaviyat INT NULL,
    TypeMenu NVARCHAR(100) NULL,
    ImageType VARBINARY(MAX) NULL,
    chkInStand BIT NULL,
    chkInTablet BIT NULL,
    chkInSite BIT NULL,
    chkRaked BIT NULL
);

-- Services (the Entity Framework repositories)

CREATE TABLE tbl_Driver (
    IdDriver INT IDENTITY(1,1) PRIMARY KEY,
    CodeDriver INT NULL,
    NameDriver NVARCHAR(200) NULL,
    DateEnter NVARCHAR(10) NULL,
    DateExit NVARCHAR(10) NULL,
    TelDariver NVARCHAR(50) NULL,
    MobileDriver NVARCHAR(20) NULL,
    AddressDriver NVARCHAR(500) NULL,
    CodeMelliDriver NVARCHAR(20) NULL,
    NumGavahiDriver NVARCHAR(50) NULL,
    PelakCar NVARCHAR(50) NULL,
    ModelCar NVARCHAR(100) NULL,
    DarsadDriver NVARCHAR(20) NULL,
    chkTarhCar BIT NULL,
    chkZojCar BIT NULL,
    NumberKart NVARCHAR(50) NULL,
    PathPhoto NVARCHAR(500) NULL,
    PathSound NVARCHAR(500) NULL,
    txtShNum NVARCHAR(50) NULL,
    txtNumBimeh NVARCHAR(50) NULL,
    txtNameFater NVARCHAR(100) NULL,
    txtDateTavalod NVARCHAR(10) NULL,
    txtSadereh NVARCHAR(100) NULL,
    txtZamen NVARCHAR(200) NULL,
    NumberKartBank NVARCHAR(50) NULL,
    chkRaked BIT NULL,
    cmbSemat NVARCHAR(100) NULL,
    txtBarCode NVARCHAR(100) NULL,
    txtRIdAshkhas FLOAT NULL
);

-- Database of the casino admin site (SQL Server, T-SQL).
-- Tables, the view V_GetPayBankeList, the stored procedures and the seed rows the code expects.
-- Text columns are nvarchar; the database is meant to use a case-insensitive Chinese collation
-- (e.g. Chinese_PRC_CI_AS): the code writes the same names in several cases and puts Chinese
-- text in non-N literals.
-- Tables filled by positional "insert into t values(...)" keep their non-identity columns in the
-- order of those statements.

-- members and agents
CREATE TABLE usertable (
    id int IDENTITY(1,1) PRIMARY KEY,
    username nvarchar(50) NOT NULL UNIQUE,
    password nvarchar(50) NULL,
    myname nvarchar(50) NULL,
    myphone nvarchar(50) NULL,
    mymoney int NOT NULL DEFAULT (0),
    mybankname nvarchar(100) NULL,
    mybanknum nvarchar(50) NULL,
    mybankaddress nvarchar(200) NULL,
    myoutmoneypassword nvarchar(50) NULL,
    regaddress nvarchar(100) NULL,
    regip nvarchar(50) NULL,
    regdatetime datetime NOT NULL DEFAULT (getdate()),
    loginaddress nvarchar(100) NULL,
    loginip nvarchar(50) NULL,
    logindatetime datetime NOT NULL DEFAULT (getdate()),
    lastonlinedatetime datetime NOT NULL DEFAULT (getdate()),
    logincount int NOT NULL DEFAULT (0),
    online smallint NOT NULL DEFAULT (1),
    is_stop bit NOT NULL DEFAULT (0),
    is_blacklist bit NOT NULL DEFAULT (0),
    is_agent bit NOT NULL DEFAULT (0),
    agentid int NOT NULL DEFAULT (0),
    agentset nvarchar(max) NULL,
    agent_balance int NOT NULL DEFAULT (0),
    ptgradeid int NOT NULL DEFAULT (0),
    agentgradeid int NOT NULL DEFAULT (0),
    is_ag bit NOT NULL DEFAULT (0),
    is_bbin bit NOT NULL DEFAULT (0),
    is_mg bit NOT NULL DEFAULT (0),
    is_pt bit NOT NULL DEFAULT (0),
    is_og bit NOT NULL DEFAULT (0),
    is_ab bit NOT NULL DEFAULT (0),
    is_eb bit NOT NULL DEFAULT (0),
    is_gd bit NOT NULL DEFAULT (0),
    is_qp bit NOT NULL DEFAULT (0),
    is_bg bit NOT NULL DEFAULT (0),
    is_im bit NOT NULL DEFAULT (0),
    is_ibc bit NOT NULL DEFAULT (0),
    is_ss bit NOT NULL DEFAULT (0),
    wallettype int NOT NULL DEFAULT (0),
    ags int NOT NULL DEFAULT (0),
    is_allbets int NOT NULL DEFAULT (0),
    is_cq9s int NOT NULL DEFAULT (0),
    is_ags int NOT NULL DEFAULT (0),
    is_pgs int NOT NULL DEFAULT (0),
    addagent bit NOT NULL DEFAULT (0),
    ig_tray nvarchar(500) NULL,
    gamepassword nvarchar(50) NULL,
    usdt_address nvarchar(200) NULL,
    gb_wallet_address nvarchar(200) NULL,
    cgp_wallet_address nvarchar(200) NULL,
    ok_wallet_address nvarchar(200) NULL,
    jd_wallet_address nvarchar(200) NULL,
    kd_wallet_address nvarchar(200) NULL,
    cb_wallet_address nvarchar(200) NULL,
    mp_wallet_address nvarchar(200) NULL,
    nineeight_wallet_address nvarchar(200) NULL,
    bb_wallet_address nvarchar(200) NULL
)
GO

-- money movements (moneytype: 1 online deposit, 2 bank transfer, 3 withdrawal, 4 rebate, 5 promotion,
-- 6 other, 7 red packet, 99..110 withdrawal variants; moneystatus: 0 pending, 1 done, 2 failed, 3 processing)
CREATE TABLE moneydata (
    id int IDENTITY(1,1) PRIMARY KEY,
    username nvarchar(50) NOT NULL,
    moneynum int NOT NULL,
    moneytype smallint NOT NULL,
    billno nvarchar(100) NOT NULL DEFAULT (''),
    inputtime datetime NOT NULL DEFAULT (getdate()),
    beizhu nvarchar(500) NULL,
    moneystatus smallint NOT NULL DEFAULT (0),
    bankcode nvarchar(50) NULL
)
GO

-- bet records collected from the game platforms
-- ReGameType: 1 live, 2 lottery, 3 slots, 4 sport, 5 chess, 6 fish, 7 six-lottery
CREATE TABLE getapidata (
    id int IDENTITY(1,1) PRIMARY KEY,
    BillNo nvarchar(100) NOT NULL,
    PlayerName nvarchar(50) NULL,
    UserName nvarchar(50) NOT NULL,
    NetAmount float NOT NULL DEFAULT (0),
    BetAmount float NOT NULL DEFAULT (0),
    ValidBetAmount float NOT NULL DEFAULT (0),
    BetTime datetime NOT NULL,
    GameType nvarchar(100) NULL,
    PlatformType nvarchar(50) NULL,
    ReFlag bit NOT NULL DEFAULT (0),
    Game smallint NOT NULL DEFAULT (0),
    ReGameType smallint NOT NULL DEFAULT (0),
    BetContent nvarchar(max) NOT NULL DEFAULT (''),
    status int NOT NULL DEFAULT (0)
)
GO

CREATE TABLE admintable (
    id int IDENTITY(1,1) PRIMARY KEY,
    administrator nvarchar(50) NOT NULL UNIQUE,
    password nvarchar(50) NOT NULL,
    jurisid int NOT NULL DEFAULT (0),
    errorTimes int NOT NULL DEFAULT (0),
    lastErrorDateTime datetime NULL
)
GO

CREATE TABLE jurisroleinfo (
    id int IDENTITY(1,1) PRIMARY KEY,
    rolename nvarchar(50) NOT NULL
)
GO

-- menu groups
CREATE TABLE navidata (
    id int NOT NULL PRIMARY KEY,
    naviname nvarchar(50) NOT NULL
)
GO

-- admin pages (pageurl relative to /admin/); navitext = name of the menu group naviid
CREATE TABLE jurispageinfo (
    id int NOT NULL PRIMARY KEY,
    pagename nvarchar(50) NOT NULL,
    pageurl nvarchar(200) NOT NULL,
    naviid int NOT NULL,
    navitext nvarchar(50) NULL
)
GO

-- buttons (functions inside a page) that a role may be granted
CREATE TABLE pagebtninfo (
    id int NOT NULL PRIMARY KEY,
    pageid int NOT NULL,
    btnname nvarchar(50) NOT NULL,
    isEnable bit NOT NULL DEFAULT (1)
)
GO

CREATE TABLE roleJoinpage (
    roleid int NOT NULL,
    pageid int NOT NULL,
    PRIMARY KEY (roleid, pageid)
)
GO

CREATE TABLE roleJoinbtn (
    roleid int NOT NULL,
    btnid int NOT NULL,
    PRIMARY KEY (roleid, btnid)
)
GO

-- game platforms
CREATE TABLE api_code (
    Id int IDENTITY(1,1) PRIMARY KEY,
    api_name nvarchar(50) NOT NULL,
    api_title nvarchar(100) NULL,
    api_money decimal(18,2) NOT NULL DEFAULT (0),
    is_open bit NOT NULL DEFAULT (0),
    api_createtime datetime NOT NULL DEFAULT (getdate()),
    api_updatetime datetime NOT NULL DEFAULT (getdate()),
    api_reserve int NULL,
    plattype nvarchar(50) NULL,
    ifhot bit NOT NULL DEFAULT (0),
    ifnew bit NOT NULL DEFAULT (0),
    ifexist bit NOT NULL DEFAULT (1),
    api_mainname nvarchar(50) NULL,
    game_lang nvarchar(50) NULL
)
GO

CREATE TABLE api_isfree (
    isFree bit NOT NULL DEFAULT (0)
)
GO

-- promotion claims (applicationStatus: 1 pending, 2 approved, 3 rejected)
CREATE TABLE applicationhot (
    id int IDENTITY(1,1) PRIMARY KEY,
    hotid int NOT NULL DEFAULT (0),
    hottype int NOT NULL DEFAULT (0),
    hottypename nvarchar(100) NULL,
    hotRem nvarchar(500) NULL,
    username nvarchar(50) NULL,
    myname nvarchar(50) NULL,
    myphone nvarchar(50) NULL,
    regip nvarchar(50) NULL,
    regdatetime datetime NULL,
    loginip nvarchar(50) NULL,
    mybankaddress nvarchar(200) NULL,
    mymoney int NOT NULL DEFAULT (0),
    applicationmoney int NOT NULL DEFAULT (0),
    applicationtime datetime NOT NULL DEFAULT (getdate()),
    applicationStatus int NOT NULL DEFAULT (1),
    applicationEXP1 nvarchar(200) NULL,
    applicationEXP2 nvarchar(200) NULL,
    applicationEXP3 nvarchar(200) NULL,
    applicationEXP4 nvarchar(200) NULL,
    applicationEXP5 nvarchar(200) NULL,
    applicationEXP6 int NULL,
    applicationEXP7 int NULL,
    applicationEXP8 int NULL,
    applicationEXP9 int NULL,
    applicationEXP10 datetime NULL
)
GO

CREATE TABLE ban_ip (
    id int IDENTITY(1,1) PRIMARY KEY,
    ip nvarchar(50) NULL
)
GO

-- receiving bank accounts
CREATE TABLE bankinfo (
    id int IDENTITY(1,1) PRIMARY KEY,
    banktype nvarchar(50) NULL,
    bankid nvarchar(50) NULL,
    bankinfo nvarchar(200) NULL,
    bankExinfo nvarchar(200) NULL,
    status int NOT NULL DEFAULT (1)
)
GO

-- wallet transfer log (the readers spell CovertType / CovertText)
CREATE TABLE converrecord (
    Id int IDENTITY(1,1) PRIMARY KEY,
    UserName nvarchar(50) NOT NULL,
    CreateTime datetime NOT NULL DEFAULT (getdate()),
    CovertType nvarchar(50) NULL,
    ConvertMoney float NOT NULL DEFAULT (0),
    OldMoney float NOT NULL DEFAULT (0),
    NewMoney float NOT NULL DEFAULT (0),
    CovertText nvarchar(500) NULL,
    IsComplete bit NOT NULL DEFAULT (0),
    OrderNumber nvarchar(50) NULL,
    GameCode nvarchar(50) NULL
)
GO

-- rebate plans (usertype: 1 member, 2 agent; fstype: 1 by valid bets, 2 by win/loss); rates are fractions
CREATE TABLE cutproportion (
    id int IDENTITY(1,1) PRIMARY KEY,
    grade nvarchar(50) NULL,
    fs_sixlottery decimal(18,4) NOT NULL DEFAULT (0),
    fs_live decimal(18,4) NOT NULL DEFAULT (0),
    fs_game decimal(18,4) NOT NULL DEFAULT (0),
    fs_lottery decimal(18,4) NOT NULL DEFAULT (0),
    fs_fish decimal(18,4) NOT NULL DEFAULT (0),
    fs_chess decimal(18,4) NOT NULL DEFAULT (0),
    fs_sport decimal(18,4) NOT NULL DEFAULT (0),
    usertype int NOT NULL,
    fstype int NOT NULL DEFAULT (1),
    is_default bit NOT NULL DEFAULT (0)
)
GO

-- purge settings (days to keep)
CREATE TABLE databasedelete (
    id int IDENTITY(1,1) PRIMARY KEY,
    applicationhot_time int NOT NULL DEFAULT (30),
    getapidata_time int NOT NULL DEFAULT (30),
    log_time int NOT NULL DEFAULT (30),
    moneydata_time int NOT NULL DEFAULT (60),
    subagent_time int NOT NULL DEFAULT (30),
    usertable_time int NOT NULL DEFAULT (30)
)
GO

CREATE TABLE defaulturl (
    id int IDENTITY(1,1) PRIMARY KEY,
    pcimg nvarchar(200) NULL,
    phoneimg nvarchar(200) NULL,
    pcurl nvarchar(200) NULL,
    phoneurl nvarchar(200) NULL,
    ifdefault bit NOT NULL DEFAULT (0)
)
GO

CREATE TABLE gameplaytypedata (
    id int NOT NULL PRIMARY KEY,
    gamePlayName nvarchar(50) NOT NULL
)
GO

-- members' withdrawal accounts
CREATE TABLE getmoneyaccount (
    id int IDENTITY(1,1) PRIMARY KEY,
    username nvarchar(50) NOT NULL,
    type int NOT NULL DEFAULT (0),
    typeName nvarchar(50) NULL,
    account nvarchar(100) NULL,
    exp1 nvarchar(200) NULL,
    exp2 nvarchar(200) NULL,
    exp3 nvarchar(200) NULL,
    exp4 nvarchar(200) NULL,
    exp5 nvarchar(200) NULL
)
GO

CREATE TABLE gonggao (
    id int NOT NULL PRIMARY KEY,
    ggcontent nvarchar(max) NULL
)
GO

-- promotions (status: 1 shown, 2 hidden; mobile is the display order)
CREATE TABLE hot (
    id int IDENTITY(1,1) PRIMARY KEY,
    type int NOT NULL DEFAULT (0),
    typeName nvarchar(50) NULL,
    mobileimg nvarchar(200) NULL,
    mobile int NOT NULL DEFAULT (0),
    pcimg nvarchar(200) NULL,
    pc nvarchar(max) NULL,
    status int NOT NULL DEFAULT (1),
    title nvarchar(200) NULL,
    hottime nvarchar(100) NULL,
    ZCmoney int NOT NULL DEFAULT (0),
    CSId int NOT NULL DEFAULT (0)
)
GO

-- payout tiers of a promotion
CREATE TABLE hotreturnmoney (
    id int IDENTITY(1,1) PRIMARY KEY,
    fatherid int NOT NULL,
    stort int NOT NULL DEFAULT (0),
    min int NOT NULL DEFAULT (0),
    max int NOT NULL DEFAULT (0),
    money int NOT NULL DEFAULT (0),
    exp1 int NULL,
    exp2 nvarchar(200) NULL,
    exp3 nvarchar(200) NULL
)
GO

CREATE TABLE hottype (
    id int IDENTITY(1,1) PRIMARY KEY,
    name nvarchar(50) NOT NULL
)
GO

-- home page banners
CREATE TABLE indexhot (
    id int IDENTITY(1,1) PRIMARY KEY,
    image nvarchar(200) NULL,
    show int NOT NULL DEFAULT (1),
    rem nvarchar(500) NULL
)
GO

CREATE TABLE leftandrightIMG (
    id int IDENTITY(1,1) PRIMARY KEY,
    img_left nvarchar(200) NULL,
    img_right nvarchar(200) NULL,
    rem nvarchar(200) NULL,
    status int NOT NULL DEFAULT (0)
)
GO

CREATE TABLE log (
    id int IDENTITY(1,1) PRIMARY KEY,
    logcontent nvarchar(max) NULL,
    types int NOT NULL DEFAULT (0),
    updatetime datetime NOT NULL DEFAULT (getdate())
)
GO

-- an agent's own rebate rates for his downline
CREATE TABLE lowercutproportion (
    id int IDENTITY(1,1) PRIMARY KEY,
    username nvarchar(50) NOT NULL,
    fs_live decimal(18,4) NOT NULL DEFAULT (0),
    fs_game decimal(18,4) NOT NULL DEFAULT (0),
    fs_fish decimal(18,4) NOT NULL DEFAULT (0),
    fs_sport decimal(18,4) NOT NULL DEFAULT (0),
    fs_chess decimal(18,4) NOT NULL DEFAULT (0),
    fs_lottery decimal(18,4) NOT NULL DEFAULT (0),
    fs_sixlottery decimal(18,4) NOT NULL DEFAULT (0),
    fs_type int NOT NULL DEFAULT (1),
    is_open bit NOT NULL DEFAULT (1)
)
GO

-- banks offered for online payment
CREATE TABLE paybankinfo (
    id int IDENTITY(1,1) PRIMARY KEY,
    payid int NOT NULL DEFAULT (0),
    bankName nvarchar(50) NULL,
    bankCode nvarchar(50) NULL,
    bankSort int NULL,
    isEnable int NOT NULL DEFAULT (1),
    bankImg nvarchar(200) NULL,
    bankType int NOT NULL DEFAULT (0)
)
GO

-- payment providers
CREATE TABLE payinfo (
    id int IDENTITY(1,1) PRIMARY KEY,
    isEnable int NOT NULL DEFAULT (1),
    payName nvarchar(50) NULL,
    payCode nvarchar(100) NULL,
    payKey nvarchar(500) NULL,
    payUrl nvarchar(500) NULL,
    singleNumber nvarchar(50) NULL,
    returnUrl nvarchar(500) NULL,
    notifyUrl nvarchar(500) NULL,
    payPort nvarchar(50) NULL
)
GO

-- banks of a payment provider
CREATE TABLE payJoinbank (
    id int IDENTITY(1,1) PRIMARY KEY,
    payid int NOT NULL,
    bankid int NOT NULL,
    bankcode nvarchar(50) NULL,
    port nvarchar(50) NULL
)
GO

-- payment QR codes (status: 1 enabled, 0 disabled)
CREATE TABLE payqrcode (
    id int IDENTITY(1,1) PRIMARY KEY,
    payname nvarchar(50) NULL,
    img nvarchar(200) NULL,
    rem nvarchar(200) NULL,
    status int NOT NULL DEFAULT (1),
    sorting int NOT NULL DEFAULT (0),
    type nvarchar(50) NULL,
    typeName nvarchar(50) NULL
)
GO

-- rebate tiers by win/loss
CREATE TABLE returnmoney (
    Id int IDENTITY(1,1) PRIMARY KEY,
    ProfitLossStart int NOT NULL DEFAULT (0),
    ProfitLossEnd int NOT NULL DEFAULT (0),
    Rofit int NOT NULL DEFAULT (0),
    Loss int NOT NULL DEFAULT (0),
    Type int NOT NULL DEFAULT (0),
    Sorting int NOT NULL DEFAULT (0)
)
GO

-- agent applications (status: 0 pending, 1 approved)
CREATE TABLE subagent (
    id int IDENTITY(1,1) PRIMARY KEY,
    username nvarchar(50) NOT NULL,
    description nvarchar(500) NULL,
    status bit NOT NULL DEFAULT (0),
    inputtime datetime NOT NULL DEFAULT (getdate())
)
GO

-- site settings (one row)
CREATE TABLE systemseting (
    id int IDENTITY(1,1) PRIMARY KEY,
    hongbao5 int NOT NULL DEFAULT (0),
    webname nvarchar(500) NULL,
    title nvarchar(500) NULL,
    system_repair bit NOT NULL DEFAULT (0),
    system_repairtent nvarchar(max) NULL,
    keywords nvarchar(500) NULL,
    description nvarchar(max) NULL,
    kf_link nvarchar(500) NULL,
    kf_phone nvarchar(100) NULL,
    at nvarchar(500) NULL,
    fs_lv1 decimal(18,4) NOT NULL DEFAULT (0),
    fs_lv2 decimal(18,4) NOT NULL DEFAULT (0),
    fs_lv3 decimal(18,4) NOT NULL DEFAULT (0),
    fs_lv4 decimal(18,4) NOT NULL DEFAULT (0),
    fs_lv5 decimal(18,4) NOT NULL DEFAULT (0),
    fs_lv6 decimal(18,4) NOT NULL DEFAULT (0),
    fs_lv7 decimal(18,4) NOT NULL DEFAULT (0),
    hk_lv decimal(18,4) NOT NULL DEFAULT (0),
    hongbaodatanum int NOT NULL DEFAULT (0),
    hongbao1 decimal(18,2) NOT NULL DEFAULT (0),
    hongbao2 decimal(18,2) NOT NULL DEFAULT (0),
    hongbao3 decimal(18,2) NOT NULL DEFAULT (0),
    hongbao4 decimal(18,2) NOT NULL DEFAULT (0),
    yk_percentage decimal(18,4) NOT NULL DEFAULT (0),
    ls_percentage decimal(18,4) NOT NULL DEFAULT (0),
    bbin int NOT NULL DEFAULT (0),
    ag int NOT NULL DEFAULT (0),
    og int NOT NULL DEFAULT (0),
    ab int NOT NULL DEFAULT (0),
    bg int NOT NULL DEFAULT (0),
    ebet int NOT NULL DEFAULT (0),
    mg int NOT NULL DEFAULT (0),
    pt int NOT NULL DEFAULT (0),
    im int NOT NULL DEFAULT (0),
    qp int NOT NULL DEFAULT (0),
    minmoney int NOT NULL DEFAULT (0),
    maxmoney int NOT NULL DEFAULT (0),
    hkcount int NOT NULL DEFAULT (0),
    kf_wx nvarchar(100) NULL,
    kf_qq nvarchar(100) NULL,
    down_android nvarchar(500) NULL,
    down_ios nvarchar(500) NULL,
    isOpenRed bit NOT NULL DEFAULT (0),
    web_url nvarchar(500) NULL,
    system_zdfs bit NOT NULL DEFAULT (0),
    enable_https bit NOT NULL DEFAULT (0),
    usdt_exchange_rate decimal(18,4) NOT NULL DEFAULT (1),
    w_usdt_exchange_rate decimal(18,4) NOT NULL DEFAULT (1)
)
GO

-- game catalogue (sorts 1..999, 999 = unsorted)
CREATE TABLE videogamedata (
    id int IDENTITY(1,1) PRIMARY KEY,
    platformId int NOT NULL,
    chineseName nvarchar(100) NULL,
    gameName nvarchar(100) NULL,
    gameType nvarchar(50) NULL,
    gameId nvarchar(100) NULL,
    gamePort nvarchar(50) NULL,
    gamePlayId int NOT NULL DEFAULT (0),
    gamePlaySort int NOT NULL DEFAULT (999),
    ifnew bit NOT NULL DEFAULT (0),
    newSort int NOT NULL DEFAULT (999),
    ifhot bit NOT NULL DEFAULT (0),
    hotSort int NOT NULL DEFAULT (999),
    allSort int NOT NULL DEFAULT (999),
    Enable bit NOT NULL DEFAULT (1),
    ifrecom bit NOT NULL DEFAULT (0),
    recomSort int NOT NULL DEFAULT (999),
    onlyImg nvarchar(200) NULL
)
GO

-- agents' promotion domains
CREATE TABLE agenturl (
    id int IDENTITY(1,1) PRIMARY KEY,
    agentid int NOT NULL,
    url nvarchar(200) NOT NULL
)
GO

-- enabled banks of a payment provider (isEnable = 1 when both the provider and the bank are enabled;
-- bankCode is the provider's code for the bank)
CREATE VIEW V_GetPayBankeList
AS
SELECT b.id, j.payid, p.payName, b.bankName, j.bankcode AS bankCode, b.bankSort,
    CASE WHEN p.isEnable = 1 AND b.isEnable = 1 THEN 1 ELSE 0 END AS isEnable,
    b.bankImg, b.bankType, j.port
FROM payinfo p
INNER JOIN payJoinbank j ON j.payid = p.id
INNER JOIN paybankinfo b ON b.id = j.bankid
GO

-- Rebate base per user: bets not yet rebated (ReFlag = 0) between @start and @end, counted and summed
-- per game category (zr live 1, cp lottery 2, dz slots 3, ty sport 4, qp chess 5, by fish 6, lhc six-lottery 7):
-- betsum = BetAmount, winsum = NetAmount, valisum = ValidBetAmount.
-- ptviewtotals: the rows of the four procedures below; a NULL filter is not applied.
CREATE PROCEDURE ptviewtotals
    @start datetime,
    @end datetime,
    @username nvarchar(50),
    @is_agent bit,
    @agentid int
AS
BEGIN
    SELECT u.username, u.myname, u.ptgradeid, COUNT(g.id) AS betcount,
        CAST(ISNULL(SUM(CASE WHEN g.ReGameType = 1 THEN g.BetAmount ELSE 0 END), 0) AS decimal(18,2)) AS zrbetsum,
        CAST(ISNULL(SUM(CASE WHEN g.ReGameType = 1 THEN g.NetAmount ELSE 0 END), 0) AS decimal(18,2)) AS zrwinsum,
        CAST(ISNULL(SUM(CASE WHEN g.ReGameType = 1 THEN g.ValidBetAmount ELSE 0 END), 0) AS decimal(18,2)) AS zrvalisum,
        CAST(ISNULL(SUM(CASE WHEN g.ReGameType = 2 THEN g.BetAmount ELSE 0 END), 0) AS decimal(18,2)) AS cpbetsum,
        CAST(ISNULL(SUM(CASE WHEN g.ReGameType = 2 THEN g.NetAmount ELSE 0 END), 0) AS decimal(18,2)) AS cpwinsum,
        CAST(ISNULL(SUM(CASE WHEN g.ReGameType = 2 THEN g.ValidBetAmount ELSE 0 END), 0) AS decimal(18,2)) AS cpvalisum,
        CAST(ISNULL(SUM(CASE WHEN g.ReGameType = 3 THEN g.BetAmount ELSE 0 END), 0) AS decimal(18,2)) AS dzbetsum,
        CAST(ISNULL(SUM(CASE WHEN g.ReGameType = 3 THEN g.NetAmount ELSE 0 END), 0) AS decimal(18,2)) AS dzwinsum,
        CAST(ISNULL(SUM(CASE WHEN g.ReGameType = 3 THEN g.ValidBetAmount ELSE 0 END), 0) AS decimal(18,2)) AS dzvalisum,
        CAST(ISNULL(SUM(CASE WHEN g.ReGameType = 4 THEN g.BetAmount ELSE 0 END), 0) AS decimal(18,2)) AS tybetsum,
        CAST(ISNULL(SUM(CASE WHEN g.ReGameType = 4 THEN g.NetAmount ELSE 0 END), 0) AS decimal(18,2)) AS tywinsum,
        CAST(ISNULL(SUM(CASE WHEN g.ReGameType = 4 THEN g.ValidBetAmount ELSE 0 END), 0) AS decimal(18,2)) AS tyvalisum,
        CAST(ISNULL(SUM(CASE WHEN g.ReGameType = 5 THEN g.BetAmount ELSE 0 END), 0) AS decimal(18,2)) AS qpbetsum,
        CAST(ISNULL(SUM(CASE WHEN g.ReGameType = 5 THEN g.NetAmount ELSE 0 END), 0) AS decimal(18,2)) AS qpwinsum,
        CAST(ISNULL(SUM(CASE WHEN g.ReGameType = 5 THEN g.ValidBetAmount ELSE 0 END), 0) AS decimal(18,2)) AS qpvalisum,
        CAST(ISNULL(SUM(CASE WHEN g.ReGameType = 6 THEN g.BetAmount ELSE 0 END), 0) AS decimal(18,2)) AS bybetsum,
        CAST(ISNULL(SUM(CASE WHEN g.ReGameType = 6 THEN g.NetAmount ELSE 0 END), 0) AS decimal(18,2)) AS bywinsum,
        CAST(ISNULL(SUM(CASE WHEN g.ReGameType = 6 THEN g.ValidBetAmount ELSE 0 END), 0) AS decimal(18,2)) AS byvalisum,
        CAST(ISNULL(SUM(CASE WHEN g.ReGameType = 7 THEN g.BetAmount ELSE 0 END), 0) AS decimal(18,2)) AS lhcbetsum,
        CAST(ISNULL(SUM(CASE WHEN g.ReGameType = 7 THEN g.NetAmount ELSE 0 END), 0) AS decimal(18,2)) AS lhcwinsum,
        CAST(ISNULL(SUM(CASE WHEN g.ReGameType = 7 THEN g.ValidBetAmount ELSE 0 END), 0) AS decimal(18,2)) AS lhcvalisum
    FROM getapidata g
    INNER JOIN usertable u ON u.username = g.UserName
    WHERE g.BetTime BETWEEN @start AND @end AND g.ReFlag = 0
        AND (@username IS NULL OR u.username = @username)
        AND (@is_agent IS NULL OR u.is_agent = @is_agent)
        AND (@agentid IS NULL OR u.agentid = @agentid)
    GROUP BY u.username, u.myname, u.ptgradeid
    ORDER BY u.username
END
GO

-- ptviewproc1: one user.
CREATE PROCEDURE ptviewproc1
    @start datetime,
    @end datetime,
    @username nvarchar(50)
AS
BEGIN
    EXEC ptviewtotals @start, @end, @username, NULL, NULL
END
GO

-- ptviewproc2: every member (not agents).
CREATE PROCEDURE ptviewproc2
    @start datetime,
    @end datetime
AS
BEGIN
    EXEC ptviewtotals @start, @end, NULL, 0, NULL
END
GO

-- ptviewproc3: the direct downline of agent @agentid.
CREATE PROCEDURE ptviewproc3
    @start datetime,
    @end datetime,
    @agentid int
AS
BEGIN
    EXEC ptviewtotals @start, @end, NULL, NULL, @agentid
END
GO

-- agentptviewproc2: every agent's own bets.
CREATE PROCEDURE agentptviewproc2
    @start datetime,
    @end datetime
AS
BEGIN
    EXEC ptviewtotals @start, @end, NULL, 1, NULL
END
GO

-- Bet totals for the dashboard chart: one row per period (type M = month, W = week, N = today);
-- columns 0..10 = whole-number bet totals of AG, BBIN, MG, PT, QP, AB, EB, OG, BG, IM and of all bets.
CREATE PROCEDURE proc_get_gameTZ
    @monthstart datetime,
    @monthend datetime,
    @weekstart datetime,
    @weekend datetime,
    @daystart datetime,
    @dayend datetime
AS
BEGIN
    SELECT
        CAST(ISNULL(SUM(CASE WHEN g.PlatformType = 'AG' THEN g.BetAmount ELSE 0 END), 0) AS int) AS AG,
        CAST(ISNULL(SUM(CASE WHEN g.PlatformType = 'BBIN' THEN g.BetAmount ELSE 0 END), 0) AS int) AS BBIN,
        CAST(ISNULL(SUM(CASE WHEN g.PlatformType = 'MG' THEN g.BetAmount ELSE 0 END), 0) AS int) AS MG,
        CAST(ISNULL(SUM(CASE WHEN g.PlatformType = 'PT' THEN g.BetAmount ELSE 0 END), 0) AS int) AS PT,
        CAST(ISNULL(SUM(CASE WHEN g.PlatformType = 'QP' THEN g.BetAmount ELSE 0 END), 0) AS int) AS QP,
        CAST(ISNULL(SUM(CASE WHEN g.PlatformType = 'AB' THEN g.BetAmount ELSE 0 END), 0) AS int) AS AB,
        CAST(ISNULL(SUM(CASE WHEN g.PlatformType IN ('EB', 'EBET') THEN g.BetAmount ELSE 0 END), 0) AS int) AS EB,
        CAST(ISNULL(SUM(CASE WHEN g.PlatformType = 'OG' THEN g.BetAmount ELSE 0 END), 0) AS int) AS OG,
        CAST(ISNULL(SUM(CASE WHEN g.PlatformType = 'BG' THEN g.BetAmount ELSE 0 END), 0) AS int) AS BG,
        CAST(ISNULL(SUM(CASE WHEN g.PlatformType = 'IM' THEN g.BetAmount ELSE 0 END), 0) AS int) AS IM,
        CAST(ISNULL(SUM(g.BetAmount), 0) AS int) AS total,
        p.type
    FROM (SELECT 1 AS n, 'M' AS type, @monthstart AS s, @monthend AS e
          UNION ALL SELECT 2, 'W', @weekstart, @weekend
          UNION ALL SELECT 3, 'N', @daystart, @dayend) p
    LEFT JOIN getapidata g ON g.BetTime BETWEEN p.s AND p.e
    GROUP BY p.n, p.type
    ORDER BY p.n
END
GO

-- Sets the five display positions of game @id. Returns 1 when the game was updated, 0 when it does not exist.
CREATE PROCEDURE update_sort
    @id int,
    @gameplaysort int,
    @newsort int,
    @hotsort int,
    @allsort int,
    @recomsort int
AS
BEGIN
    IF (SELECT COUNT(*) FROM videogamedata WHERE id = @id) = 0
        RETURN 0
    UPDATE videogamedata
    SET gamePlaySort = @gameplaysort, newSort = @newsort, hotSort = @hotsort, allSort = @allsort, recomSort = @recomsort
    WHERE id = @id
    RETURN 1
END
GO

-- Withdrawal fee of member @username: today's successful withdrawals against the free count per day
-- (systemseting.hkcount); once they are used up, the fee is hk_lv of the member's latest pending
-- withdrawal. One row: username, tkcount, hkcount, freecount, moneynum, fee, amount (= moneynum - fee).
CREATE PROCEDURE drawing_fee
    @username nvarchar(50)
AS
BEGIN
    DECLARE @today datetime
    DECLARE @hkcount int
    DECLARE @hk_lv decimal(18,4)
    DECLARE @tkcount int
    DECLARE @money int
    DECLARE @fee int
    SET @today = CONVERT(datetime, CONVERT(varchar(10), GETDATE(), 120), 120)
    SET @hkcount = ISNULL((SELECT TOP 1 hkcount FROM systemseting ORDER BY id), 0)
    SET @hk_lv = ISNULL((SELECT TOP 1 hk_lv FROM systemseting ORDER BY id), 0)
    SET @tkcount = (SELECT COUNT(*) FROM moneydata
        WHERE username = @username AND moneystatus = 1
        AND moneytype IN (3, 99, 100, 101, 102, 103, 104, 105, 106, 107, 108, 109, 110)
        AND inputtime >= @today AND inputtime < DATEADD(dd, 1, @today))
    SET @money = ISNULL((SELECT TOP 1 moneynum FROM moneydata
        WHERE username = @username AND moneystatus IN (0, 3)
        AND moneytype IN (3, 99, 100, 101, 102, 103, 104, 105, 106, 107, 108, 109, 110)
        ORDER BY id DESC), 0)
    IF @money < 0
        SET @money = 0 - @money
    IF @tkcount >= @hkcount
        SET @fee = CAST(@money * @hk_lv AS int)
    ELSE
        SET @fee = 0
    SELECT @username AS username, @tkcount AS tkcount, @hkcount AS hkcount,
        CASE WHEN @hkcount > @tkcount THEN @hkcount - @tkcount ELSE 0 END AS freecount,
        @money AS moneynum, @fee AS fee, @money - @fee AS amount
END
GO

-- Moves member @username under agent @agentid: agentid, and agentset = the agent's agentset followed by
-- the agent's id (",3,17,"); the member's own downline keeps its chain below the member. Returns the
-- moved member's row; nothing when the agent or the member does not exist.
CREATE PROCEDURE update_update_agent
    @agentid int,
    @username nvarchar(50)
AS
BEGIN
    DECLARE @id int
    DECLARE @oldset nvarchar(max)
    DECLARE @newset nvarchar(max)
    IF (SELECT COUNT(*) FROM usertable WHERE id = @agentid AND is_agent = 1) = 0
        RETURN
    SET @id = (SELECT id FROM usertable WHERE username = @username)
    IF @id IS NULL
        RETURN
    SET @oldset = (SELECT agentset FROM usertable WHERE id = @id)
    IF @oldset IS NULL OR @oldset = ''
        SET @oldset = ','
    SET @newset = (SELECT agentset FROM usertable WHERE id = @agentid)
    IF @newset IS NULL OR @newset = ''
        SET @newset = ','
    SET @newset = @newset + CONVERT(nvarchar(50), @agentid) + ','
    BEGIN TRAN
    UPDATE usertable SET agentid = @agentid, agentset = @newset WHERE id = @id
    UPDATE usertable
    SET agentset = REPLACE(agentset, @oldset + CONVERT(nvarchar(50), @id) + ',', @newset + CONVERT(nvarchar(50), @id) + ',')
    WHERE agentset LIKE '%,' + CONVERT(nvarchar(50), @id) + ',%'
    COMMIT TRAN
    SELECT id, username, agentid, agentset FROM usertable WHERE id = @id
END
GO

-- Makes user @id an agent.
CREATE PROCEDURE update_add_agent_id
    @id int
AS
BEGIN
    UPDATE usertable SET is_agent = 1 WHERE id = @id
END
GO
-- ---------------------------------------------------------------------------------------------
-- Seed rows

-- administrator admin: the password is stored as BLL.AdminTable hashes it, MD5 applied three times
-- (FormsAuthentication md5, upper-case hex of the UTF-8 text each round)
INSERT INTO jurisroleinfo (rolename) VALUES (N'超级管理员')
GO
INSERT INTO admintable (administrator, password, jurisid, errorTimes) VALUES (N'admin', N'BCB08EC1944A78921E2CDC6D5A622746', 1, 0)
GO

INSERT INTO navidata (id, naviname) VALUES
    (1, N'后台'),
    (2, N'管理员'),
    (3, N'会员'),
    (4, N'代理'),
    (5, N'游戏平台'),
    (6, N'返水'),
    (7, N'优惠'),
    (8, N'财务'),
    (9, N'系统')
GO

-- one row per admin page; page 17 (manual add/deduct of money) also grants the money handlers
INSERT INTO jurispageinfo (id, pagename, pageurl, naviid, navitext) VALUES
    (1, N'首页', N'Home1.aspx', 1, N'后台'),
    (2, N'后台框架', N'index.aspx', 1, N'后台'),
    (3, N'控制台', N'main.aspx', 1, N'后台'),
    (4, N'顶部', N'top.aspx', 1, N'后台'),
    (5, N'菜单', N'left.aspx', 1, N'后台'),
    (6, N'登录', N'login.aspx', 1, N'后台'),
    (7, N'添加管理员', N'addadmin.aspx', 2, N'管理员'),
    (8, N'管理员列表', N'adminlist.aspx', 2, N'管理员'),
    (9, N'修改密码', N'adminupdatepwd.aspx', 2, N'管理员'),
    (10, N'权限设置', N'jurisoperrate.aspx', 2, N'管理员'),
    (11, N'操作日志', N'logdata.aspx', 2, N'管理员'),
    (12, N'修改会员资料', N'edituserinfo.aspx', 3, N'会员'),
    (13, N'会员加减款', N'setusermoney.aspx', 3, N'会员'),
    (14, N'额度转换', N'convertUserMoney.aspx', 3, N'会员'),
    (15, N'修改会员代理', N'updateuseragent.aspx', 3, N'会员'),
    (16, N'额度转换记录', N'convertrecord.aspx', 3, N'会员'),
    (17, N'手动加减款', N'jiajianmoney.aspx', 3, N'会员'),
    (18, N'平台转账记录', N'bitransferrecord.aspx', 3, N'会员'),
    (19, N'代理列表', N'agentlist.aspx', 4, N'代理'),
    (20, N'代理审核', N'agentshenhe.aspx', 4, N'代理'),
    (21, N'绑定代理域名', N'addagentdomain.aspx', 4, N'代理'),
    (22, N'代理域名列表', N'agentdomainlist.aspx', 4, N'代理'),
    (23, N'代理报表', N'agentreport.aspx', 4, N'代理'),
    (24, N'代理佣金报表', N'agentcommiereport.aspx', 4, N'代理'),
    (25, N'代理会员投注报表', N'agentflowreport.aspx', 4, N'代理'),
    (26, N'代理盈亏报表', N'agentflowpofitreport.aspx', 4, N'代理'),
    (27, N'代理会员存取款', N'agentuserinoutinfo.aspx', 4, N'代理'),
    (28, N'平台列表', N'api_list.aspx', 5, N'游戏平台'),
    (29, N'平台详情', N'apidetails.aspx', 5, N'游戏平台'),
    (30, N'投注记录', N'apidatalist.aspx', 5, N'游戏平台'),
    (31, N'投注统计', N'apidatalistreport.aspx', 5, N'游戏平台'),
    (32, N'会员流水', N'apidatalistwater.aspx', 5, N'游戏平台'),
    (33, N'采集游戏记录', N'betRecordCollect.aspx', 5, N'游戏平台'),
    (34, N'数据采集', N'dataCollection.aspx', 5, N'游戏平台'),
    (35, N'返水比例', N'cutproportion.aspx', 6, N'返水'),
    (36, N'会员一键返水', N'allapireturnmoney.aspx', 6, N'返水'),
    (37, N'代理一键返水', N'allagentapireturnmoney.aspx', 6, N'返水'),
    (38, N'按游戏类型返水', N'apireturnmoney.aspx', 6, N'返水'),
    (39, N'会员返水', N'apireturnmoneyOne.aspx', 6, N'返水'),
    (40, N'返点设置', N'returnmongy.aspx', 6, N'返水'),
    (41, N'优惠活动', N'hot.aspx', 7, N'优惠'),
    (42, N'编辑优惠活动', N'hotedit.aspx', 7, N'优惠'),
    (43, N'优惠赠送设置', N'hotreturnSet.aspx', 7, N'优惠'),
    (44, N'优惠类型', N'hottypelist.aspx', 7, N'优惠'),
    (45, N'优惠申请', N'applicationHot.aspx', 7, N'优惠'),
    (46, N'首页弹窗', N'indexhot.aspx', 7, N'优惠'),
    (47, N'左右浮动图片', N'leftandrightIMG.aspx', 7, N'优惠'),
    (48, N'收款银行', N'bankSet.aspx', 8, N'财务'),
    (49, N'支付银行编码', N'setbankcode.aspx', 8, N'财务'),
    (50, N'系统设置', N'systemseting.aspx', 9, N'系统'),
    (51, N'网站公告', N'gonggao.aspx', 9, N'系统'),
    (52, N'默认网址', N'defaulturl.aspx', 9, N'系统'),
    (53, N'默认网址编辑', N'defaulturledit.aspx', 9, N'系统'),
    (54, N'添加禁止IP', N'addbanip.aspx', 9, N'系统'),
    (55, N'禁止IP列表', N'baniplist.aspx', 9, N'系统'),
    (56, N'数据清理', N'deletedatabase.aspx', 9, N'系统'),
    (57, N'会员列表', N'userlist.aspx', 3, N'会员')
GO

-- buttons checked by id: 2 = wallet conversion, 3 = edit member
INSERT INTO pagebtninfo (id, pageid, btnname, isEnable) VALUES
    (2, 14, N'额度转换', 1),
    (3, 12, N'编辑会员', 1)
GO
INSERT INTO roleJoinpage (roleid, pageid) SELECT 1, id FROM jurispageinfo
GO
INSERT INTO roleJoinbtn (roleid, btnid) SELECT 1, id FROM pagebtninfo
GO

-- site notice (only row 1 is read and updated)
INSERT INTO gonggao (id, ggcontent) VALUES (1, N'')
GO

INSERT INTO api_isfree (isFree) VALUES (0)
GO

-- site settings (the single row)
INSERT INTO systemseting (webname, title, keywords, description, kf_link, kf_phone, kf_qq, kf_wx, at,
    down_android, down_ios, web_url, system_repairtent)
VALUES (N'', N'', N'', N'', N'', N'', N'', N'', N'', N'', N'', N'', N'')
GO

-- default rebate plans: member (usertype 1) and agent (usertype 2), by valid bets (fstype 1)
INSERT INTO cutproportion (grade, fs_sixlottery, fs_live, fs_game, fs_lottery, fs_fish, fs_chess, fs_sport, usertype, fstype, is_default)
VALUES (N'默认会员返水', 0.0050, 0.0080, 0.0100, 0.0050, 0.0100, 0.0080, 0.0080, 1, 1, 1)
GO
INSERT INTO cutproportion (grade, fs_sixlottery, fs_live, fs_game, fs_lottery, fs_fish, fs_chess, fs_sport, usertype, fstype, is_default)
VALUES (N'默认代理返点', 0.0050, 0.0100, 0.0120, 0.0050, 0.0120, 0.0100, 0.0100, 2, 1, 1)
GO

-- promotion type that registration bonuses are filed under
INSERT INTO hottype (name) VALUES (N'注册优惠')
GO

-- the default entry URLs (UpDefault copies a listed row into the row with ifdefault = 1)
INSERT INTO defaulturl (pcimg, phoneimg, pcurl, phoneurl, ifdefault) VALUES (N'', N'', N'', N'', 1)
GO

-- a first payment bank, so that new banks get bankSort MAX(bankSort) + 1
INSERT INTO paybankinfo (payid, bankName, bankCode, bankSort, isEnable, bankImg, bankType)
VALUES (0, N'中国工商银行', N'ICBC-NET', 1, 1, N'', 1)
GO

-- game platforms: api_name = platform code (bet records' PlatformType, balance keys),
-- api_mainname = the short name used for wallet transfers
INSERT INTO api_code (api_name, api_title, api_money, is_open, api_createtime, api_updatetime, api_reserve, ifhot, ifnew, ifexist, api_mainname) VALUES
    (N'AG', N'AG', 0, 1, GETDATE(), GETDATE(), 1, 0, 0, 1, N'ag'),
    (N'BBIN', N'BBIN', 0, 1, GETDATE(), GETDATE(), 2, 0, 0, 1, N'bbin'),
    (N'MG', N'MG', 0, 1, GETDATE(), GETDATE(), 3, 0, 0, 1, N'mg'),
    (N'PT', N'PT', 0, 1, GETDATE(), GETDATE(), 4, 0, 0, 1, N'pt'),
    (N'QP', N'棋牌', 0, 1, GETDATE(), GETDATE(), 5, 0, 0, 1, N'qp'),
    (N'AB', N'欧博', 0, 1, GETDATE(), GETDATE(), 6, 0, 0, 1, N'ab'),
    (N'EB', N'EBet', 0, 1, GETDATE(), GETDATE(), 7, 0, 0, 1, N'eb'),
    (N'OG', N'OG', 0, 1, GETDATE(), GETDATE(), 8, 0, 0, 1, N'og'),
    (N'BG', N'BG', 0, 1, GETDATE(), GETDATE(), 9, 0, 0, 1, N'bg'),
    (N'IM', N'IM', 0, 1, GETDATE(), GETDATE(), 10, 0, 0, 1, N'im'),
    (N'SB', N'SB', 0, 1, GETDATE(), GETDATE(), 11, 0, 0, 1, N'sb'),
    (N'MT', N'MT', 0, 1, GETDATE(), GETDATE(), 12, 0, 0, 1, N'mt')
GO

-- game play types (= the game categories ReGameType of the bet records)
INSERT INTO gameplaytypedata (id, gamePlayName) VALUES
    (1, N'视讯'),
    (2, N'彩票'),
    (3, N'电子'),
    (4, N'体育'),
    (5, N'棋牌'),
    (6, N'捕鱼'),
    (7, N'六合彩')
GO

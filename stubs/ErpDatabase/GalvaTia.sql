-- Stand-in for the outside ERP database (GalvaTia, SQL Server; shared/DESIGN.md): only the tables and columns that the
-- ERP integration (013 GalvaTiaService, 007) reads and writes, in SQL that SQL Server and SQLite both take, and a few
-- cards of company 1, period 1 to look up. ErpDatabase.Create runs it through the SQL Server stand-in.

-- Cards: stock items, cash desks, bank accounts, depots; the integration finds them by number (<T>NO) within COMPANYID.
CREATE TABLE STOCK (STOCKID int NOT NULL PRIMARY KEY, COMPANYID int NOT NULL, STOCKNO nvarchar(50) NOT NULL, UNITID int NULL, VATSALES float NULL);
CREATE TABLE CASH (CASHID int NOT NULL PRIMARY KEY, COMPANYID int NOT NULL, CASHNO nvarchar(50) NOT NULL);
CREATE TABLE BANK (BANKID int NOT NULL PRIMARY KEY, COMPANYID int NOT NULL, BANKNO nvarchar(50) NOT NULL);
CREATE TABLE DEPOT (DEPOTID int NOT NULL PRIMARY KEY, COMPANYID int NOT NULL, DEPOTNO nvarchar(50) NOT NULL);

-- General voucher (header and lines) and the cash, bank and account movements it makes.
CREATE TABLE PUBLICRECEIPT (COMPANYID int, CPERIODID int, TRANSDATE datetime, RECEIPTID int NOT NULL PRIMARY KEY, RECEIPTNO nvarchar(20),
    DOCUMENTNO nvarchar(20), INSERTDATE datetime, INSERTUSERID int, STATUS int, DESCRIPTION nvarchar(50), DEBIT float, CREDIT float,
    CURRCODE nvarchar(10), CURRDATE datetime, CURREXC float);
CREATE TABLE PUBLICRECEIPTITEM (COMPANYID int, CPERIODID int, RECEIPTID int NOT NULL, TRANSDATE datetime, TRANSTYPE int, ITEMNO int NOT NULL,
    INSERTDATE datetime, INSERTUSERID int, TRANSCODE nvarchar(10), CARDID int, DESCRIPTION nvarchar(100), CURRCODE nvarchar(10), CURREXC float,
    CURRDATE datetime, DEBIT float, CREDIT float, PRIMARY KEY (RECEIPTID, ITEMNO));
CREATE TABLE CASHTRANS (COMPANYID int, CPERIODID int, CASHID int, ACTID int, BANKID int, TRANSDATE datetime, ITEMNO int, TRANSTYPE int,
    DESCRIPTION nvarchar(100), ROOTRECEIPTNO nvarchar(20), ROOTRECEIPTITEMNO int, ROOT int, ROOTID int, DEBIT float, CREDIT float, CURRDEBIT float,
    CURRCREDIT float, CURRCODE nvarchar(10), CURREXC float, CURRDATE datetime, CURRCODETRANS nvarchar(10));
CREATE TABLE BANKTRANS (COMPANYID int, CPERIODID int, BANKID int, ACTID int, TRANSDATE datetime, ITEMNO int, TRANSTYPE int,
    DESCRIPTION nvarchar(100), ROOTRECEIPTNO nvarchar(20), ROOTRECEIPTITEMNO int, ROOT int, ROOTID int, DEBIT float, CREDIT float, CUTTOTAL float,
    CURRDEBIT float, CURRCREDIT float, CURRCODE nvarchar(10), CURREXC float, CURRDATE datetime, DUEDATE datetime, CURRCODETRANS nvarchar(10));
CREATE TABLE ACTTRANS (COMPANYID int, CPERIODID int, ACTID int, TRANSDATE datetime, ITEMNO int, TRANSTYPE int, DESCRIPTION nvarchar(100),
    EMPLOYEEID int, ROOT int, ROOTID int, ROOTRECEIPTNO nvarchar(20), ROOTRECEIPTITEMNO int, DEBIT float, CREDIT float, CURRDEBIT float,
    CURRCREDIT float, CURRCODE nvarchar(10), CURREXC float, CURRDATE datetime, INSERTDATE datetime, DUEDATE datetime);

-- Stock receipt (header and lines) and stock movements: QENTRY > 0 are purchases (their PRICE is the last purchase
-- price), QEXIT the issues a receipt makes.
CREATE TABLE STOCKRECEIPT (RECEIPTID int NOT NULL PRIMARY KEY, STATUS int, DEPOTID int, COMPANYID int, CPERIODID int, ACTID int,
    RECEIPTNO nvarchar(20), DOCUMENTNO nvarchar(20), TAXOFFICE nvarchar(50), TAXNO nvarchar(20), TAXCITY nvarchar(50), PAYMENTTYPE int,
    DISCOUNTTOTAL1 float, DISCOUNT1 float, DISCOUNTTOTAL2 float, DISCOUNT2 float, PRODUCTSUM float, DISCOUNTSUM float, PRODUCTSUMOUTVAT float,
    DISCOUNTSUMOUTVAT float, CURRDISCOUNTTOTAL1 float, BREAKTOTALOUTVAT float, VATSUM float, TAXPRIVATESUM float, BUDGETID int, RECEIPTTYPE int,
    TRANSDATE datetime, DUEDATE datetime, CURRDATE datetime, CURREXC float, CURRCODE nvarchar(10), EMPLOYEEID int, DESCRIPTION nvarchar(50),
    TRANSTYPE int, DUEDAY int, TOTAL float, CURRTOTAL float, BREAKTOTAL float, EDITDATE datetime, EDITUSERID int, INSERTDATE datetime,
    INSERTUSERID int);
CREATE TABLE STOCKRECEIPTITEM (RECEIPTID int NOT NULL, STOCKID int, UNITID int, EXPREVID int, DEPOTID int, COMPANYID int, CPERIODID int,
    ITEMNO int NOT NULL, PRICE float, QUANTITY float, QUANTITY2 float, QUANTITY3 float, ACTIONCODE nvarchar(10), DISCOUNT1 float, DISCOUNT2 float,
    DISCOUNT3 float, DISCOUNT4 float, DISCOUNT5 float, DISCOUNT6 float, BUDGETID int, VAT float, VATINOUT int, CURREXC float, CURRCODE nvarchar(10),
    CURRPRICE float, CURRDATE datetime, TOTAL float, CURRTOTAL float, INSERTDATE datetime, INSERTUSERID int, EDITDATE datetime, EDITUSERID int,
    PRIMARY KEY (RECEIPTID, ITEMNO));
CREATE TABLE STOCKTRANS (STOCKID int, COMPANYID int, CPERIODID int, ACTID int, QENTRY float, QEXIT float, PRICE float, TOTAL float,
    GRADEID int, STOCKLOTSID int, TRANSDATE datetime, INSERTDATE datetime, ITEMNO int, ROOT int, ROOTID int, ROOTRECEIPTNO nvarchar(20),
    ROOTRECEIPTITEMNO int, DEPOTID int, TRANSTYPE int, DESCRIPTION nvarchar(50), EMPLOYEEID int, CURRCODE nvarchar(10), CURRPRICE float,
    CURREXC float, CURRDATE datetime, CURRTOTAL float, VAT float, VATTOTAL float);

INSERT INTO STOCK (STOCKID, COMPANYID, STOCKNO, UNITID, VATSALES) VALUES (1, 1, 'STK-001', 1, 10), (2, 1, 'STK-002', 2, 20), (3, 2, 'STK-001', 1, 10);
INSERT INTO CASH (CASHID, COMPANYID, CASHNO) VALUES (1, 1, 'KASA-01'), (2, 2, 'KASA-01');
INSERT INTO BANK (BANKID, COMPANYID, BANKNO) VALUES (1, 1, 'BANKA-01'), (2, 1, 'BANKA-02');
INSERT INTO DEPOT (DEPOTID, COMPANYID, DEPOTNO) VALUES (1, 1, 'DEPO-01');
-- Purchases: STOCK 1 last bought at 12.5 (the ROOT 304 movement does not count as a purchase), STOCK 2 at 4.
INSERT INTO STOCKTRANS (STOCKID, COMPANYID, CPERIODID, QENTRY, QEXIT, PRICE, TRANSDATE, ITEMNO, ROOT, DEPOTID) VALUES
    (1, 1, 1, 100, 0, 10, '2024-01-10 00:00:00', 1, 303, 1),
    (1, 1, 1, 50, 0, 12.5, '2024-02-10 00:00:00', 1, 303, 1),
    (1, 1, 1, 5, 0, 99, '2024-03-10 00:00:00', 1, 304, 1),
    (2, 1, 1, 40, 0, 4, '2024-02-01 00:00:00', 1, 303, 1);

-- SQL Server stand-in: the PostgreSQL database that the stand-in provider runs the library's queries on.
CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = textcat);

CREATE TABLE PCMFILOACCCOMPANY (CompanyID text, GlAccount text, Description text);
CREATE TABLE PCMFILOCOAGL (GlAccount text, AccountClass text, AccountType text, AccountSubTyp text, Clearing boolean, SLMandatory boolean, SLType text, CostCenter text);
INSERT INTO PCMFILOACCCOMPANY VALUES ('C01', '1000', 'Cash'), ('C01', '4000', 'Sales'), ('C02', '1000', 'Cash');
INSERT INTO PCMFILOCOAGL VALUES ('1000', 'A', 'BS', 'CASH', false, false, NULL, NULL), ('4000', 'R', 'PL', 'REV', false, true, 'CUST', 'CC01');

CREATE TABLE PCMFILODOCNORANGE (CompanyID text, DocType text, StartNo integer, EndNo integer);
INSERT INTO PCMFILODOCNORANGE VALUES ('C01', 'INV', 1000, 1999), ('C01', 'PO', 2000, 2999), ('C02', 'INV', 5000, 5999);
CREATE FUNCTION PDSDOCNORANGE() RETURNS SETOF PCMFILODOCNORANGE AS 'SELECT * FROM PCMFILODOCNORANGE' LANGUAGE sql;

CREATE SCHEMA dbo;
CREATE TABLE PCMFILODOCREF (CompanyID text, DocType text, DocRef text, Description text);
INSERT INTO PCMFILODOCREF VALUES ('C01', 'INV', 'INV-001', 'Invoice'), ('C01', 'PO', 'PO-001', 'Order'), ('C02', 'INV', 'INV-101', 'Invoice');
CREATE FUNCTION dbo.GETFILODOCREF() RETURNS SETOF PCMFILODOCREF AS 'SELECT * FROM PCMFILODOCREF' LANGUAGE sql;

CREATE TABLE PCMCMBSDOCSTATUS (Module text, CompanyID text, SiteCode text, DocNo text, Status text);
INSERT INTO PCMCMBSDOCSTATUS VALUES
    ('LOG', 'C01', 'S01', 'GR-1', 'Open'), ('LOG', 'C01', 'S02', 'GR-2', 'Closed'), ('LOG', 'C02', 'S01', 'GR-3', 'Open'),
    ('PUR', 'C01', 'S01', 'PO-1', 'Approved'), ('PUR', 'C01', 'S02', 'PO-2', 'Open'), ('PUR', 'C02', 'S01', 'PO-3', 'Closed'),
    ('SAL', 'C01', 'S01', 'SO-1', 'Open'), ('SAL', 'C01', 'S01', 'SO-2', 'Shipped'), ('SAL', 'C02', 'S02', 'SO-3', 'Open');
CREATE FUNCTION PDSCMBSLOGDOCSTATUS(text, text) RETURNS SETOF PCMCMBSDOCSTATUS AS 'SELECT * FROM PCMCMBSDOCSTATUS WHERE Module = ''LOG'' AND CompanyID = $1 AND SiteCode = $2' LANGUAGE sql;
CREATE FUNCTION PDSCMBSPURCHASEDOCSTATUS(text, text) RETURNS SETOF PCMCMBSDOCSTATUS AS 'SELECT * FROM PCMCMBSDOCSTATUS WHERE Module = ''PUR'' AND CompanyID = $1 AND SiteCode = $2' LANGUAGE sql;
CREATE FUNCTION PDSCMBSSALESDOCSTATUS(text, text) RETURNS SETOF PCMCMBSDOCSTATUS AS 'SELECT * FROM PCMCMBSDOCSTATUS WHERE Module = ''SAL'' AND CompanyID = $1 AND SiteCode = $2' LANGUAGE sql;

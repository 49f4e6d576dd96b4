-- Schema and seed data of the Contract Info page. Dates of contracts are whole seconds since 1 Jan 1970;
-- strikes are stored as the exchange sends them (x100, x10000 for MCX OPTCUR, x decimal locator on NSECDS).
SET client_min_messages TO warning;
DROP TABLE IF EXISTS scrip, span_margin, contract_rule, contract_margin, app_user, user_exchange, trader_assignment, user_session;

CREATE OR REPLACE FUNCTION sec(date) RETURNS bigint AS 'SELECT extract(epoch FROM $1)::bigint' LANGUAGE sql IMMUTABLE;

CREATE TABLE scrip (
    nToken integer NOT NULL,
    nMarketSegmentId integer NOT NULL,
    nExchangeId integer NOT NULL,
    sExchangeName text NOT NULL,
    sInstrumentName text NOT NULL,
    sSymbol text NOT NULL,
    sSeries text NOT NULL DEFAULT '',
    nExpiryDate bigint,
    sOptionType text NOT NULL DEFAULT '',
    nStrikePrice bigint,
    nDecimalLocator integer NOT NULL DEFAULT 100,
    sSecurityDesc text,
    nRegularLot integer,
    nPriceTick integer,
    nIssueMaturityDate bigint,
    sAssetName text,
    nIssuePDate bigint,
    nPriceQuotFactor integer NOT NULL DEFAULT 0,
    sPriceQuotUnit text NOT NULL DEFAULT '',
    nMarginTypeIndicator integer,
    nMarginMultiplier numeric,
    nIntrinsicValue numeric,
    nIssueStartDate bigint,
    nExerciseStartDate bigint,
    nExerciseEndDate bigint,
    nNoDeliveryStartDate bigint,
    nNoDeliveryENdDate bigint,
    nOtherLongMargin numeric NOT NULL DEFAULT -1,
    nOtherShortMargin numeric NOT NULL DEFAULT -1,
    nExposureMarginAdditional numeric NOT NULL DEFAULT -1,
    nPreExpiryMargin numeric NOT NULL DEFAULT -1,
    nAdditionalShortMargin numeric NOT NULL DEFAULT -1,
    nSpecialCashLongMargin numeric NOT NULL DEFAULT -1,
    nAdditionalLongMargin numeric NOT NULL DEFAULT -1,
    nSpecialCashShortMargin numeric NOT NULL DEFAULT -1,
    sQtyUnit text,
    nMaxSingleTransactionQty bigint,
    nMaxSingleTransactionValue bigint,
    PRIMARY KEY (nToken, nMarketSegmentId)
);

CREATE TABLE span_margin (
    nExchangeId integer NOT NULL,
    nToken integer NOT NULL,
    nInitialMarginLong numeric,
    nInitialMarginShort numeric,
    nTotalMarginLong numeric,
    nTotalMarginShort numeric,
    PRIMARY KEY (nExchangeId, nToken)
);

-- The contract report: rules and margin amounts of a token and segment, each row in effect from its date.
CREATE TABLE contract_rule (
    nToken integer NOT NULL,
    nMarketSegmentId integer NOT NULL,
    dEffectiveDate date NOT NULL,
    PRODUCTTYPE text,
    CONTRACTNAME text,
    SERTYPENAME text,
    ORDERENTRYALLOWED text,
    ORDERMODIFICATIONALLOWED text,
    ORDERBOOKDISPLAYALLOWED text,
    CIRCUITBREAKLIMIT numeric NOT NULL DEFAULT 0,
    MAXQTYLIMIT bigint,
    MINQTYLIMIT bigint,
    MAXVALUEALLOWED numeric,
    NEARESTQTY bigint,
    GATINGTIMEINSECS integer,
    FREEZEPERIODINSECS integer,
    TICKPRICE numeric,
    TICKPRICESPREAD numeric,
    TICKVALUE numeric,
    BASEPRICE numeric,
    BASEPRICEEFFDATE date,
    PRIMARY KEY (nToken, nMarketSegmentId, dEffectiveDate)
);

CREATE TABLE contract_margin (
    nToken integer NOT NULL,
    nMarketSegmentId integer NOT NULL,
    dEffectiveDate date NOT NULL,
    LIMITMARGINAMOUNT numeric,
    MAXMARGINAMOUNT numeric,
    EXTRAMARGINAMOUNT numeric,
    APPLICABLEMARGINAMOUNT numeric,
    LOSSMARGINAMOUNT numeric,
    BUYMARGINAMOUNT numeric,
    SELLMARGINAMOUNT numeric,
    MAXOFFSELLBOUNDAMOUNT numeric,
    PRIMARY KEY (nToken, nMarketSegmentId, dEffectiveDate)
);

-- Users of the sign-in stand-in; a staff user id makes a user staff.
CREATE TABLE app_user (
    sUserId text PRIMARY KEY,
    sUserName text NOT NULL,
    nStaffUserId integer
);

CREATE TABLE user_exchange (
    sUserId text NOT NULL REFERENCES app_user,
    sExchangeName text NOT NULL,
    sInstruments text NOT NULL,
    bLoginAllowed boolean NOT NULL,
    PRIMARY KEY (sUserId, sExchangeName)
);

CREATE TABLE trader_assignment (
    nStaffUserId integer NOT NULL,
    sTraderId text NOT NULL,
    sTraderName text NOT NULL,
    PRIMARY KEY (nStaffUserId, sTraderId)
);

CREATE TABLE user_session (
    sSessionId text PRIMARY KEY,
    nStaffUserId integer NOT NULL
);

INSERT INTO scrip (nToken, nMarketSegmentId, nExchangeId, sExchangeName, sInstrumentName, sSymbol, sSeries, nExpiryDate, sOptionType, nStrikePrice,
    nDecimalLocator, sSecurityDesc, nRegularLot, nPriceTick, nIssueMaturityDate, sAssetName, nIssuePDate, nPriceQuotFactor, sPriceQuotUnit,
    nMarginTypeIndicator, nMarginMultiplier, nIntrinsicValue, nIssueStartDate, nExerciseStartDate, nExerciseEndDate, nNoDeliveryStartDate,
    nNoDeliveryENdDate, nOtherLongMargin, nOtherShortMargin, nExposureMarginAdditional, nPreExpiryMargin, nAdditionalShortMargin,
    nSpecialCashLongMargin, nAdditionalLongMargin, nSpecialCashShortMargin, sQtyUnit, nMaxSingleTransactionQty, nMaxSingleTransactionValue) VALUES
(2885, 1, 1, 'NSE', 'EQ', 'RELIANCE', 'EQ', NULL, '', NULL, 100, 'RELIANCE INDUSTRIES LTD', 1, 5, NULL, 'RELIANCE', sec('1995-11-29'), 1, 'Rs/Share',
    1, 20, 0, sec('1995-11-29'), NULL, NULL, NULL, NULL, -1, -1, -1, -1, -1, -1, -1, -1, 'Shares', 500000, -1),
(500209, 3, 3, 'BSE', 'EQ', 'INFY', 'A', NULL, '', NULL, 100, 'INFOSYS LTD', 1, 5, NULL, 'INFY', sec('1993-06-14'), 0, 'Rs/Share',
    2, 1250, 0, sec('1993-06-14'), NULL, NULL, NULL, NULL, -1, -1, -1, -1, -1, -1, -1, -1, 'NOS', 100000, 250000000),
(35001, 2, 2, 'NSE', 'FUTIDX', 'NIFTY', '', sec('2026-12-30'), '', NULL, 100, 'NIFTY 30DEC2026 FUT', 75, 10, sec('2026-12-30'), 'NIFTY 50', NULL, 1, 'Rs/Unit',
    1, 12.5, 0, sec('2026-09-25'), NULL, NULL, NULL, NULL, -1, -1, -1, -1, -1, -1, -1, -1, NULL, NULL, NULL),
(35002, 2, 2, 'NSE', 'OPTIDX', 'NIFTY', '', sec('2026-12-30'), 'CE', 2450000, 100, 'NIFTY 30DEC2026 24500 CE', 75, 5, sec('2026-12-30'), 'NIFTY 50', NULL, 1, 'Rs/Unit',
    1, 15, 0, sec('2026-09-25'), sec('2026-12-30'), sec('2026-12-30'), NULL, NULL, -1, -1, -1, -1, -1, -1, -1, -1, NULL, NULL, NULL),
(220001, 5, 6, 'MCX', 'FUTCOM', 'GOLD', '', sec('2027-02-05'), '', NULL, 100, 'GOLD 05FEB2027', 1, 100, sec('2027-02-05'), 'GOLD', NULL, 10, 'Grams',
    1, 6, 0, sec('2026-08-06'), sec('2027-01-29'), sec('2027-02-04'), sec('2027-01-30'), sec('2027-02-05'), 4.5, 5.25, -1, -1, -1, -1, -1, -1, NULL, NULL, NULL),
(220002, 5, 6, 'MCX', 'OPTCUR', 'USDINR', '', sec('2027-01-27'), 'CE', 832500, 10000, 'USDINR 27JAN2027 83.25 CE', 1000, 25, sec('2027-01-27'), 'USDINR', NULL, 1, 'Rs/USD',
    2, 300, 0, sec('2026-10-27'), NULL, NULL, NULL, NULL, 3, -1, -1, -1, -1, -1, -1, -1, NULL, NULL, NULL),
(1001, 8, 1024, 'NSECDS', 'FUTCUR', 'USDINR', '', sec('2026-12-29'), '', NULL, 10000, 'USDINR 29DEC2026 FUT', 1000, 25, sec('2026-12-29'), 'USDINR', NULL, 1, 'Rs/USD',
    1, 3, 0, sec('2026-06-29'), NULL, NULL, NULL, NULL, -1, -1, -1, -1, -1, -1, -1, -1, NULL, NULL, NULL),
(3001, 7, 7, 'NCDEX', 'FUTCOM', 'SOYBEAN', '', sec('2027-01-18'), '', NULL, 100, 'SOYBEAN 18JAN2027', 10, 100, sec('2027-01-18'), 'SOYBEAN', NULL, 1, 'Quintal',
    1, 8, 0, sec('2026-07-20'), sec('2027-01-11'), sec('2027-01-18'), sec('2027-01-11'), sec('2027-01-18'), -1, -1, 2.5, 10, 1.75, 20, 5, 25, NULL, NULL, NULL),
(4001, 10, 268435456, 'MCXSX', 'FUTCUR', 'EURINR', '', sec('2026-12-29'), '', NULL, 10000, 'EURINR 29DEC2026 FUT', 1000, 25, sec('2026-12-29'), 'EURINR', NULL, 1, 'Rs/EUR',
    1, 4, 0, sec('2026-06-29'), NULL, sec('2026-12-29'), NULL, sec('2026-12-29'), -1, -1, -1, -1, -1, -1, -1, -1, NULL, NULL, NULL),
(5001, 13, 9, 'CME', 'FUT', 'ES', '', sec('2027-03-19'), '', NULL, 100, 'E-MINI S&P 500 MAR2027', 1, 25, sec('2027-03-19'), 'S&P 500', NULL, 0, 'USD/Index Point',
    1, 5, 500000, sec('2026-03-20'), NULL, NULL, NULL, NULL, -1, -1, -1, -1, -1, -1, -1, -1, NULL, NULL, NULL);

INSERT INTO span_margin VALUES
(1, 2885, 18.5, 18.5, 21.5, 21.5),
(2, 35001, 112500, 112500, 131250, 131250),
(2, 35002, 0, 98000, 0, 114000),
(6, 220001, 48200, 48200, 55400, 55400),
(1024, 1001, 1850, 1850, 2100, 2100),
(7, 3001, 6100, 6100, 7300, 7300),
(268435456, 4001, 2400, 2400, 2700, 2700),
(9, 5001, 13500, 13500, 15000, 15000);

INSERT INTO contract_rule VALUES
(35001, 2, '2026-01-01', 'FUTURES', 'NIFTY 30DEC2026 FUT', 'Index Future', 'Yes', 'Yes', 'Yes', 10, 1800, 75, 50000000, 75, 30, 15, 0.10, 0.05, 7.50, 23850.00, '2026-01-01'),
(35001, 2, '2026-12-01', 'FUTURES', 'NIFTY 30DEC2026 FUT', 'Index Future', 'Yes', 'No', 'Yes', 10, 2700, 75, 75000000, 75, 30, 15, 0.05, 0.05, 3.75, 24610.00, '2026-12-01'),
(35002, 2, '2026-09-25', 'OPTIONS', 'NIFTY 30DEC2026 24500 CE', 'Index Option', 'Yes', 'Yes', 'No', 20, 1800, 75, 10000000, 75, 20, 10, 0.05, 0.05, 3.75, 312.40, '2026-09-25'),
(2885, 1, '2026-01-01', 'EQUITY', 'RELIANCE INDUSTRIES LTD', 'Equity', 'Yes', 'Yes', 'Yes', 0, 500000, 1, 250000000, 1, 0, 0, 0.05, 0.05, 0.05, 1285.60, '2026-01-01');

INSERT INTO contract_margin VALUES
(35001, 2, '2026-01-01', 900000, 2500000, 25000, 131250, 5000, 131250, 131250, 95000),
(35001, 2, '2026-12-01', 1200000, 3000000, 30000, 135000, 6000, 135000, 135000, 99000),
(35002, 2, '2026-09-25', 400000, 1000000, 10000, 114000, 2000, 23430, 114000, 40000);

INSERT INTO app_user VALUES
('trader1', 'Asha Rao', 101),
('trader2', 'Vikram Shah', 102),
('client1', 'Neha Iyer', NULL);

INSERT INTO user_exchange VALUES
('trader1', 'NSE', 'FUTIDX,FUTSTK,OPTIDX,OPTSTK', true),
('trader1', 'MCX', 'FUTCOM,OPTFUT', false),
('trader1', 'NSECDS', 'FUTCUR', false),
('trader2', 'MCX', 'FUTCOM,SPOT', true),
('trader2', 'NCDEX', 'FUTCOM', true),
('client1', 'NSE', 'FUTIDX', true);

INSERT INTO trader_assignment VALUES
(101, 'T01', 'Kiran Mehta'),
(101, 'T02', 'Ravi Kumar'),
(102, 'T03', 'Meera Nair');

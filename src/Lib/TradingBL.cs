/*
 * Holds the trading ids and the scrip lookups built on them. FieldId numbers the "id=value" pieces
 * of a scrip-details string, and Exchange and MarketSegmentId are the numbers that
 * CommonMethods.FindExchangeSegment derives from an exchange name and an instrument. CommonMethods
 * also converts dates to and from seconds since 1 Jan 1970 and builds the allowed exchange strings
 * from a user's exchange maps. Scrip and Reports query the scrip and span_margin tables through
 * DBHelper.FillDataSet, and GetLookupFromDb turns stored expiry seconds back into text with
 * FormatDate.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Data;
using System.Globalization;
using Npgsql;
using NpgsqlTypes;

namespace FT.TradingBL
{
    #region Ids

    /// <summary>
    /// Field ids of the scrip details: pieces "id=value" joined with "|".
    /// </summary>
    public enum FieldId
    {
        /// <summary>
        /// Members run from 1 up to DecimalLocator at 10, so a piece's key is the decimal text of
        /// the number: Token is "2" and Symbol is "5", and FindValue compares against that text.
        /// </summary>
        MarketSegmentId = 1,
        Token,
        Exchange,
        Instrument,
        Symbol,
        Expiry,
        OptionType,
        StrikePrice,
        ScripDescription,
        DecimalLocator
    }

    /// <summary>
    /// The values are not contiguous, and 0 is no member; 0 is what FindExchangeSegment returns for
    /// an exchange name it does not know.
    /// </summary>
    public enum Exchange
    {
        NSECM = 1,
        NSEFO = 2,
        BSECM = 3,
        BSEFO = 4,
        MSECM = 5,
        MCX = 6,
        NCDEX = 7,
        NCDEXSPOT = 8,
        CME = 9,
        MCXSPOT = 256,
        MCXAUCTION = 257,
        NSECDS = 1024,
        MSEI = 2048,
        MCXSX = 268435456
    }

    /// <summary>
    /// Numbered 1 to 14; FindExchangeSegment leaves 0 for an unknown exchange.
    /// </summary>
    public enum MarketSegmentId
    {
        NSE_CM = 1,
        NSE_FO = 2,
        BSE_CM = 3,
        BSE_FO = 4,
        MCX_FO = 5,
        MSE_CM = 6,
        NCDEX_FO = 7,
        NSE_CDS = 8,
        MSE_CDS = 9,
        MCX_SX = 10,
        MCX_SPOT = 11,
        NCDEX_SPOT = 12,
        CME_FUT = 13,
        CME_SPOT = 14
    }

    #endregion

    #region Common methods

    public static class CommonMethods
    {
        /// <summary>
        /// Its kind is unspecified, so dates convert on their calendar value with no time-zone
        /// shift: "01JAN1970" gives 0 and "02JAN1970" gives 86400.
        /// </summary>
        private static readonly DateTime dtEpoch = new DateTime(1970, 1, 1);
        /// <summary>
        /// ParseExact accepts a date in any of these three layouts with invariant month names, such
        /// as "30DEC2026", "30 DEC 2026" or "30-DEC-2026"; any other layout throws FormatException.
        /// </summary>
        private static readonly string[] arrDateFormats = new string[] { "ddMMMyyyy", "dd MMM yyyy", "dd-MMM-yyyy" };

        /// <summary>
        /// The value of the "fieldId=value" piece of the split scrip details, empty when there is none.
        /// </summary>
        public static string FindValue(string[] arrScripDetails, string strFieldId)
        {
            // The first matching piece wins, and pieces with no '=' or with '=' as their first
            // character are skipped.
            foreach (string strDetail in arrScripDetails)
            {
                int nPos = strDetail.IndexOf('=');
                // Only the key is trimmed. With pieces {"1=2", "2=345"} and field "2" the result
                // is "345"; the value is everything after the first '=', so it may itself hold
                // '='.
                if (nPos > 0 && strDetail.Substring(0, nPos).Trim() == strFieldId)
                {
                    return strDetail.Substring(nPos + 1);
                }
            }
            return string.Empty;
        }

        public static int GetExchangeId(string strExchangeName, string strInstrumentName)
        {
            int nExchangeId, nSegmentId;
            // Both wrappers run the whole mapping and keep one of its two outputs.
            FindExchangeSegment(strExchangeName, strInstrumentName, out nExchangeId, out nSegmentId);
            return nExchangeId;
        }

        public static int GetMarketSegmentID(string strExchangeName, string strInstrumentName)
        {
            int nExchangeId, nSegmentId;
            FindExchangeSegment(strExchangeName, strInstrumentName, out nExchangeId, out nSegmentId);
            return nSegmentId;
        }

        /// <summary>
        /// Exchange id and market segment of an exchange name and instrument; 0 for an unknown exchange.
        /// </summary>
        private static void FindExchangeSegment(string strExchangeName, string strInstrumentName, out int nExchangeId, out int nSegmentId)
        {
            // The name and instrument are trimmed and upper-cased, so "nse" and " futidx" map like
            // "NSE" and "FUTIDX". An instrument starting with FUT or OPT counts as a derivative,
            // and only the exact text SPOT counts as spot.
            string strInstrument = strInstrumentName.Trim().ToUpper();
            bool bDerivative = strInstrument.StartsWith("FUT") || strInstrument.StartsWith("OPT");
            bool bSpot = strInstrument == "SPOT";
            // These stay 0 when the switch has no case for the exchange name, so an unknown
            // exchange gives 0 for both outputs.
            Exchange objExchange = 0;
            MarketSegmentId objSegment = 0;
            switch (strExchangeName.Trim().ToUpper())
            {
                case "NSE":
                    // Example: ("NSE", "OPTIDX") gives Exchange.NSEFO (2) and segment NSE_FO (2),
                    // while ("NSE", "EQ") gives 1 and 1.
                    objExchange = bDerivative ? Exchange.NSEFO : Exchange.NSECM;
                    objSegment = bDerivative ? MarketSegmentId.NSE_FO : MarketSegmentId.NSE_CM;
                    break;
                case "BSE":
                    objExchange = bDerivative ? Exchange.BSEFO : Exchange.BSECM;
                    objSegment = bDerivative ? MarketSegmentId.BSE_FO : MarketSegmentId.BSE_CM;
                    break;
                case "MSE":
                    // Currency here means CUR or IRF anywhere in the instrument, not only as a
                    // prefix.
                    bool bCurrency = strInstrument.Contains("CUR") || strInstrument.Contains("IRF");
                    objExchange = bCurrency ? Exchange.MSEI : Exchange.MSECM;
                    objSegment = bCurrency ? MarketSegmentId.MSE_CDS : MarketSegmentId.MSE_CM;
                    break;
                case "MCX":
                    // SPOT is tested before the AUC prefix: ("MCX", "SPOT") gives 256 and ("MCX",
                    // "AUCGOLD") gives 257.
                    objExchange = bSpot ? Exchange.MCXSPOT : (strInstrument.StartsWith("AUC") ? Exchange.MCXAUCTION : Exchange.MCX);
                    // Only plain MCX gets MCX_FO (5); spot and auction both get MCX_SPOT (11).
                    objSegment = objExchange == Exchange.MCX ? MarketSegmentId.MCX_FO : MarketSegmentId.MCX_SPOT;
                    break;
                case "NCDEX":
                    objExchange = bSpot ? Exchange.NCDEXSPOT : Exchange.NCDEX;
                    objSegment = bSpot ? MarketSegmentId.NCDEX_SPOT : MarketSegmentId.NCDEX_FO;
                    break;
                case "NSECDS":
                    objExchange = Exchange.NSECDS;
                    objSegment = MarketSegmentId.NSE_CDS;
                    break;
                case "MCXSX":
                    objExchange = Exchange.MCXSX;
                    objSegment = MarketSegmentId.MCX_SX;
                    break;
                case "CME":
                    objExchange = Exchange.CME;
                    // The exchange id stays CME (9) either way, and only the segment tells spot
                    // from futures.
                    objSegment = bSpot ? MarketSegmentId.CME_SPOT : MarketSegmentId.CME_FUT;
                    break;
            }
            nExchangeId = (int)objExchange;
            nSegmentId = (int)objSegment;
        }

        /// <summary>
        /// Seconds since 1 Jan 1970 of a date such as 30DEC2026.
        /// </summary>
        public static double ConvertToSeconds(string strDate)
        {
            // Subtracting the epoch gives whole-day second counts for these date-only layouts.
            return (DateTime.ParseExact(strDate.Trim(), arrDateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None) - dtEpoch).TotalSeconds;
        }

        public static string FormatDate(double dSeconds, string strFormat)
        {
            // Upper-casing capitalises the month name, so 86400 with "ddMMMyyyy" gives
            // "02JAN1970", a layout that ConvertToSeconds reads back.
            return dtEpoch.AddSeconds(dSeconds).ToString(strFormat, CultureInfo.InvariantCulture).ToUpper();
        }

        public static bool CheckNonBlankNonZero(string strValue)
        {
            // Trimming first means " 0 " and "   " both fail, while "00" and "0.0" pass, because
            // only the exact text "0" is rejected.
            return strValue != null && strValue.Trim().Length > 0 && strValue.Trim() != "0";
        }

        /// <summary>
        /// "EXCHANGE:instrument,instrument" for each allowed exchange that keeps an instrument of the kinds asked for,
        /// joined by "|".
        /// </summary>
        public static string AllowedExchInst(bool bFutures, bool bOptions, bool bSpot, bool bAuction, Dictionary<string, string> dictExchangesAllowed)
        {
            string strAllowed = string.Empty;
            foreach (KeyValuePair<string, string> kvpExchange in dictExchangesAllowed)
            {
                List<string> lstInstruments = new List<string>();
                // The instrument list is upper-cased before the split and each name is trimmed.
                // FUT, OPT and AUC prefixes pick futures, options and auction, and any other
                // non-empty name counts as spot.
                foreach (string strInstrument in kvpExchange.Value.ToUpper().Split(','))
                {
                    string strName = strInstrument.Trim();
                    bool bFuture = strName.StartsWith("FUT");
                    bool bOption = strName.StartsWith("OPT");
                    bool bAuctionInst = strName.StartsWith("AUC");
                    // Example: {"nse": "futidx, eq"} with only bFutures gives "NSE:FUTIDX", and
                    // adding bSpot gives "NSE:FUTIDX,EQ". Empty names from doubled commas are
                    // dropped.
                    if ((bFuture && bFutures) || (bOption && bOptions) || (bAuctionInst && bAuction) ||
                        (!bFuture && !bOption && !bAuctionInst && strName.Length > 0 && bSpot))
                    {
                        lstInstruments.Add(strName);
                    }
                }
                // An exchange with no matching instrument is left out entirely, rather than listed
                // with an empty part.
                if (lstInstruments.Count > 0)
                {
                    strAllowed += kvpExchange.Key.ToUpper() + ":" + string.Join(",", lstInstruments.ToArray()) + "|";
                }
            }
            // This drops the separator after the last exchange. An empty map, or no match at all,
            // gives an empty string.
            return strAllowed.TrimEnd('|');
        }

        public static string AllowedExchInstForOE(bool bFutures, bool bOptions, bool bSpot, bool bAuction, Dictionary<string, string> dictLoginAllowed)
        {
            // Applies the same rules to the login-allowed map, which the sign-in fills as a subset
            // of the exchanges map.
            return AllowedExchInst(bFutures, bOptions, bSpot, bAuction, dictLoginAllowed);
        }
    }

    #endregion

    #region Scrip

    public class Scrip
    {
        public int TokenNo { get; set; }
        public int MarketSegmentId { get; set; }
        public string StrikePrice { get; set; }
        public string ExchangeName { get; set; }
        public string InstrumentName { get; set; }
        public string Symbol { get; set; }
        public string Series { get; set; }
        public string ExpiryDate { get; set; }
        public string OptionType { get; set; }
        public string DecimalLocator { get; set; }

        public Scrip()
        {
            // The strings start empty rather than null. GetLookupFromDb reads empty as "no
            // filter", and GetDisplayStrike and NAIfEmpty test them by Length.
            StrikePrice = ExchangeName = InstrumentName = Symbol = Series = ExpiryDate = OptionType = DecimalLocator = string.Empty;
        }

        /// <summary>
        /// The scrips that match what objFilter sets: token and segment when not 0, exchange and instrument
        /// when not empty, and symbols that start with its symbol. Null when none matches.
        /// </summary>
        public static Collection<Scrip> GetLookupFromDb(string strConString, Scrip objFilter)
        {
            // A 0 token or segment, or an empty exchange or instrument, switches its condition
            // off. The symbol is a case-insensitive prefix, so an empty symbol matches every scrip
            // that passes the other filters.
            DataSet dsScrips = DBHelper.FillDataSet(new DataSet(), strConString,
                "SELECT nToken, nMarketSegmentId, sExchangeName, sInstrumentName, sSymbol, sSeries, nExpiryDate, sOptionType, nStrikePrice, nDecimalLocator " +
                "FROM scrip WHERE (@token = 0 OR nToken = @token) AND (@segment = 0 OR nMarketSegmentId = @segment) " +
                "AND (@exchange = '' OR sExchangeName = @exchange) AND (@instrument = '' OR sInstrumentName = @instrument) " +
                "AND upper(sSymbol) LIKE upper(@symbol) || '%' ORDER BY sExchangeName, sSymbol, nExpiryDate, nStrikePrice, sOptionType",
                new NpgsqlParameter("token", objFilter.TokenNo),
                new NpgsqlParameter("segment", objFilter.MarketSegmentId),
                new NpgsqlParameter("exchange", objFilter.ExchangeName),
                new NpgsqlParameter("instrument", objFilter.InstrumentName),
                new NpgsqlParameter("symbol", objFilter.Symbol));
            // Callers test for null, not for an empty collection.
            if (dsScrips.Tables[0].Rows.Count == 0)
            {
                return null;
            }

            Collection<Scrip> colScrips = new Collection<Scrip>();
            foreach (DataRow drScrip in dsScrips.Tables[0].Rows)
            {
                Scrip objScrip = new Scrip();
                objScrip.TokenNo = Convert.ToInt32(drScrip["nToken"]);
                objScrip.MarketSegmentId = Convert.ToInt32(drScrip["nMarketSegmentId"]);
                objScrip.ExchangeName = drScrip["sExchangeName"].ToString();
                objScrip.InstrumentName = drScrip["sInstrumentName"].ToString();
                objScrip.Symbol = drScrip["sSymbol"].ToString();
                objScrip.Series = drScrip["sSeries"].ToString();
                // A null expiry becomes empty text; otherwise the stored seconds become
                // "ddMMMyyyy", so 86400 becomes "02JAN1970".
                objScrip.ExpiryDate = drScrip["nExpiryDate"] == DBNull.Value ? string.Empty : CommonMethods.FormatDate(Convert.ToDouble(drScrip["nExpiryDate"]), "ddMMMyyyy");
                objScrip.OptionType = drScrip["sOptionType"].ToString();
                // DBNull converts to empty text here, which GetDisplayStrike treats as no strike.
                objScrip.StrikePrice = drScrip["nStrikePrice"].ToString();
                objScrip.DecimalLocator = drScrip["nDecimalLocator"].ToString();
                colScrips.Add(objScrip);
            }
            return colScrips;
        }

        /// <summary>
        /// The contract of an exchange, symbol and instrument with that expiry (seconds), strike (as the exchange
        /// stores it) and option type; "NULL" for the expiry or strike means a contract without one.
        /// </summary>
        public static DataSet GetContractInfoData(string strConString, string strExchangeId, string strSymbol, string strExpiryDate,
            string strInstrumentName, string strStrikePrice, string strOptionType)
        {
            NpgsqlParameter objExpiry = new NpgsqlParameter("expiry", NpgsqlDbType.Bigint);
            // Only the exact text "NULL" maps to a database null; any other text must parse as a
            // whole number of seconds.
            objExpiry.Value = strExpiryDate == "NULL" ? (object)DBNull.Value : Convert.ToInt64(strExpiryDate);
            NpgsqlParameter objStrike = new NpgsqlParameter("strike", NpgsqlDbType.Double);
            objStrike.Value = strStrikePrice == "NULL" ? (object)DBNull.Value : Convert.ToDouble(strStrikePrice);
            // IS NOT DISTINCT FROM lets a null parameter match a null column, which plain equality
            // does not, so contracts without an expiry or a strike can still be found.
            return DBHelper.FillDataSet(new DataSet(), strConString,
                "SELECT * FROM scrip WHERE nExchangeId = @exchange AND sSymbol = @symbol AND sInstrumentName = @instrument " +
                "AND nExpiryDate IS NOT DISTINCT FROM @expiry AND nStrikePrice IS NOT DISTINCT FROM @strike AND sOptionType = @optiontype",
                new NpgsqlParameter("exchange", Convert.ToInt32(strExchangeId)),
                new NpgsqlParameter("symbol", strSymbol.Trim()),
                new NpgsqlParameter("instrument", strInstrumentName.Trim()),
                objExpiry,
                objStrike,
                new NpgsqlParameter("optiontype", strOptionType.Trim()));
        }
    }

    #endregion

    #region Reports

    public static class Reports
    {
        /// <summary>
        /// SPAN margins of a token of the exchange, or of all its tokens with bAllTokens.
        /// </summary>
        public static DataSet GetSpanMargin(string strConString, string strExchangeId, string strToken, bool bAllTokens)
        {
            // When @all is true the token condition is skipped, but strToken is still converted,
            // so it must parse as an integer either way.
            return DBHelper.FillDataSet(new DataSet(), strConString,
                "SELECT nInitialMarginLong AS \"Initial Margin Long\", nInitialMarginShort AS \"Initial Margin Short\", " +
                "nTotalMarginLong AS \"Total Margin Long\", nTotalMarginShort AS \"Total Margin Short\" " +
                "FROM span_margin WHERE nExchangeId = @exchange AND (@all OR nToken = @token) ORDER BY nToken",
                new NpgsqlParameter("exchange", Convert.ToInt32(strExchangeId)),
                new NpgsqlParameter("all", bAllTokens),
                new NpgsqlParameter("token", Convert.ToInt32(strToken)));
        }
    }

    #endregion

    #region Settings

    public static class ConfigManager
    {
        /// <summary>
        /// Returns the setting as its stored text; nothing here parses it.
        /// </summary>
        public static string _711_ACTIVE_STATUS
        {
            get { return Convert.ToString(ConfigurationManager.AppSettings["_711_ACTIVE_STATUS"]); }
        }
    }

    #endregion
}

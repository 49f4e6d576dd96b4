using System;
using System.Data;
using System.Globalization;
using FT;
using FT.GenericBL;
using Npgsql;
using NpgsqlTypes;

namespace TradingBalLib
{
    public static class FTConstant
    {
        /// <summary>
        /// Session key of the signed-in staff user's id.
        /// </summary>
        public const string StaffUserID = "StaffUserID";
    }
}

namespace TradingBalLib.BAL
{
    public class ContractInfoBAL
    {
        /// <summary>
        /// Fills dsContractInfo with the contract rules (table 0) and margin amounts (table 1) of the token and
        /// segment that are in effect on the date; with no tables when the date can't be read or the query fails.
        /// </summary>
        public DataSet GetContractInfoRpt(long nToken, int nSegmentId, string strDate, string strSessionId, DataSet dsContractInfo)
        {
            try
            {
                NpgsqlParameter objDate = new NpgsqlParameter("date", NpgsqlDbType.Date);
                objDate.Value = DateTime.Parse(strDate, CultureInfo.InvariantCulture).Date;
                string strWhere = " WHERE nToken = @token AND nMarketSegmentId = @segment AND dEffectiveDate <= @date ORDER BY dEffectiveDate DESC LIMIT 1;";
                DBHelper.FillDataSet(dsContractInfo, DBHelper.ConString,
                    "SELECT PRODUCTTYPE, CONTRACTNAME, SERTYPENAME, ORDERENTRYALLOWED, ORDERMODIFICATIONALLOWED, ORDERBOOKDISPLAYALLOWED, " +
                    "CIRCUITBREAKLIMIT, MAXQTYLIMIT, MINQTYLIMIT, MAXVALUEALLOWED, NEARESTQTY, GATINGTIMEINSECS, FREEZEPERIODINSECS, " +
                    "TICKPRICE, TICKPRICESPREAD, TICKVALUE, BASEPRICE, to_char(BASEPRICEEFFDATE, 'DD-Mon-YYYY') AS BASEPRICEEFFDATE " +
                    "FROM contract_rule" + strWhere +
                    "SELECT LIMITMARGINAMOUNT, MAXMARGINAMOUNT, EXTRAMARGINAMOUNT, APPLICABLEMARGINAMOUNT, LOSSMARGINAMOUNT, " +
                    "BUYMARGINAMOUNT, SELLMARGINAMOUNT, MAXOFFSELLBOUNDAMOUNT FROM contract_margin" + strWhere,
                    new NpgsqlParameter("token", nToken),
                    new NpgsqlParameter("segment", nSegmentId),
                    objDate);
            }
            catch (Exception ex)
            {
                dsContractInfo.Tables.Clear();
                ErrorLog.WriteLog("ContractInfoBAL", "GetContractInfoRpt", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
            }
            return dsContractInfo;
        }
    }
}

// The symbol lookup's script: the exchange and instrument lists kept to CONST_EX_ALLOWED
// ("EXCHANGE:INSTRUMENT$INSTRUMENT|..."), and the pick of a search result.

function GetAllowedExchInst()
{
    var objAllowed = {};
    var arrExchanges = (typeof CONST_EX_ALLOWED == 'undefined' ? '' : CONST_EX_ALLOWED).split('|');
    for (var i = 0; i < arrExchanges.length; i++)
    {
        var arrExIns = arrExchanges[i].split(':');
        if (arrExIns.length > 1)
        {
            objAllowed[arrExIns[0]] = arrExIns[1].split('$');
        }
    }
    return objAllowed;
}

// Keeps the exchanges of CONST_EX_ALLOWED in the market list and, whenever the market changes, the
// instruments allowed on it in the instrument list ("All" stays in both).
function LoadExchInstrument(marketListId, instrumentListId)
{
    var objMarket = document.getElementById(marketListId);
    var objInstrument = document.getElementById(instrumentListId);
    var objAllowed = GetAllowedExchInst();
    if (objMarket == null || objInstrument == null)
    {
        return;
    }
    for (var i = objMarket.options.length - 1; i >= 0; i--)
    {
        if (objMarket.options[i].value != '' && !objAllowed.hasOwnProperty(objMarket.options[i].value))
        {
            objMarket.remove(i);
        }
    }
    var arrInstruments = [];
    for (var i = 0; i < objInstrument.options.length; i++)
    {
        arrInstruments.push(objInstrument.options[i]);
    }
    var fnFilterInstruments = function ()
    {
        var strSelected = objInstrument.value;
        objInstrument.options.length = 0;
        for (var i = 0; i < arrInstruments.length; i++)
        {
            var strInstrument = arrInstruments[i].value;
            var bAllowed = false;
            for (var strExchange in objAllowed)
            {
                if ((objMarket.value == '' || objMarket.value == strExchange) && objAllowed[strExchange].indexOf(strInstrument) >= 0)
                {
                    bAllowed = true;
                }
            }
            if (strInstrument == '' || bAllowed)
            {
                objInstrument.options.add(arrInstruments[i]);
            }
        }
        objInstrument.value = strSelected;
        if (objInstrument.selectedIndex < 0)
        {
            objInstrument.selectedIndex = 0;
        }
    };
    objMarket.onchange = fnFilterInstruments;
    fnFilterInstruments();
}

// Hands a picked scrip to the page: its scrip details, token and market segment, then presses Submit.
function SelectScrip(strScripDetails, strToken, strSegmentId, strLookupPrefix)
{
    document.getElementById('hdnConcatValues').value = strScripDetails;
    document.getElementById(strLookupPrefix + 'hidSelToken').value = strToken;
    document.getElementById(strLookupPrefix + 'hidSelSegmentId').value = strSegmentId;
    document.getElementById(strLookupPrefix + 'hidValue5').value = strSegmentId;
    document.getElementById('btnSubmit').click();
}

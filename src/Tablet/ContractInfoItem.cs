/*
 * Holds one row of contract information: a label, a value and three display flags (header, bold,
 * full line), with no rendering logic of its own. A constructor sets the label; the value starts
 * empty and the flags false until set.
 */
using System.Web.UI;

using GenericBL;

#region Class for displaying contract info

internal class ContractInfoItem
{
    private bool header = false;
    private bool bold = false;
    private bool fullLine = false;
    private string label = string.Empty;
    private string value = string.Empty;

    public ContractInfoItem(string sLabel)
    {
        label = sLabel;
    }

    /// <summary>
    /// Sets the header flag at construction; the other flags stay false.
    /// </summary>
    public ContractInfoItem(string sLabel, bool bHeader)
    {
        label = sLabel;
        header = bHeader;
    }

    public string Label
    {
        get
        {
            return label;
        }
        set
        {
            label = value;
        }
    }

    public string Value
    {
        get
        {
            return this.value;
        }
        set
        {
            // The field shares its name with the setter's implicit parameter, so "this." is
            // needed; without it the parameter would be assigned to itself.
            this.value = value;
        }
    }

    public bool Header
    {
        get
        {
            return header;
        }
        set
        {
            header = value;
        }
    }

    public bool Bold
    {
        get
        {
            return bold;
        }
        set
        {
            bold = value;
        }
    }

    public bool FullLine
    {
        get
        {
            return fullLine;
        }
        set
        {
            fullLine = value;
        }
    }
}

#endregion

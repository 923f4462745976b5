/*
 * Joins text into a semicolon-separated list by appending the new value's string form to the
 * trimmed existing text, adding a separator only when one is not already at the end.
 */
using System;
using DORREVEX.XDD.Control;
using DORREVEX.DF.Domain.Forensic.Base;
using DORREVEX.DF.Domain.Forensic;

namespace DORREVEX.DF.Presentation.Flow
{
    public class FileDepthSearchUpdateDorrevexComboBoxText :IUpdateDorrevexComboBoxText
    {
        public string Update(string _text, object _old, object _new)
        {
            string tResult = _text.Trim();
            if (String.IsNullOrEmpty(tResult))
            {
                return _new.ToSafeString();
            }
            else
            {
                if (tResult[tResult.Length - 1] == ';')
                {
                    return tResult + _new.ToSafeString();
                }
                else
                {
                    // For example, "a;b" and the new value "c" give "a;b;c", while "a;" gives
                    // "a;c"; the old value is never used.
                    return tResult + ";" + _new.ToSafeString();
                }
            }
        }
    }
}

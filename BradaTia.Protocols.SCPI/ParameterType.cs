/*
 * Names the kinds of parameter an SCPI command takes.
 */
using System;

namespace BradaTia.Protocols.SCPI
{
    public enum ParameterType
    {
        /// <summary>
        /// Members take the values 0 to 7 by position, so the aliases at the end reuse those values
        /// rather than adding new ones.
        /// </summary>
        None,
        Numeric,
        Boolean,
        Character,
        QuoteStr,
        UnquoStr,
        NumericList,
        BlockData,
        // The names the apps use.
        Number = Numeric,
        Quotestring = QuoteStr,
    }
}

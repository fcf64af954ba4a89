/*
 * Adds one plug-in type name to a caller-supplied list.
 */
using SyvaTra;
using System.Collections.Generic;

namespace BraveTec
{
    public class BraveTec
    {

        public BraveTec()
        { }


        public void GetPlugInType(ref List<string> list)
        {
            // Repeated calls add the same name again; a null list throws.
            list.Add("SyvaTra.GarsavelVimeo");
        }
    }
}

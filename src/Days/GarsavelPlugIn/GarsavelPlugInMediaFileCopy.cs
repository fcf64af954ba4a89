/*
 * Defines two media copy contracts, each returning success plus a list of result strings; the
 * multi form also takes a source root.
 */
using System;
using System.Collections.Generic;

namespace Days.GarsavelPlugIn
{
    public interface IGarsavelMediaCopyMulti
    {
        Boolean GarsavelMediaCopy(String srcUri, String srcRoot, String destUri, String name, out List<String> reuslt);
    }

    public interface IGarsavelMediaCopySingle
    {
        Boolean GarsavelMediaCopy(String srcUri, String destUri, String name, out List<String> reuslt);
    }
}

/*
 * Declares the two events a host offers so plug-ins can read and write service information strings
 * by name.
 */
using System;

namespace Days.GarsavelPlugIn
{
    public delegate void SetServiceInfomationHandler(String Name, String context);
    public delegate String GetServiceInfomationHandler(String Name);

    public interface IGarsavelHostInterface
    {
        event GetServiceInfomationHandler GetServiceInformation;
        event SetServiceInfomationHandler SetServiceInformation;
    }
}

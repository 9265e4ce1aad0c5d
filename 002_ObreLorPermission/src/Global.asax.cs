/*
 * Sets up application-wide state: at start it zeroes two user counters, loads configuration from
 * the XML file and turns off the online check, and each session start or end adjusts the counters.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using DotNet.Common;
using DotNet.Common.Utilities;

namespace ObreLor.Permission
{
    public class Global : System.Web.HttpApplication
    {
        protected void Application_Start(Object sender, EventArgs e)
        {
            // Lock and UnLock serialize access to Application state across concurrent requests, so
            // each counter's read-add-write is not interleaved.
            Application.Lock();
            Application["CurrentUsers"] = 0;
            Application["AllUsers"] = 0;
            Application.UnLock();

            BaseConfiguration.Instance.ConfigurationFrom = ConfigurationCategory.XmlFile;
            BaseConfiguration.Instance.GetSetting();
            BaseSystemInfo.CheckOnLine = false;
        }

        protected void Session_Start(Object sender, EventArgs e)
        {
            Application.Lock();
            Application["CurrentUsers"] = (int)Application["CurrentUsers"] + 1;
            Application["AllUsers"] = (int)Application["AllUsers"] + 1;
            Application.UnLock();
        }

        protected void Application_BeginRequest(Object sender, EventArgs e)
        {
        }

        protected void Application_AuthenticateRequest(Object sender, EventArgs e)
        {
        }

        protected void Application_Error(Object sender, EventArgs e)
        {
            // Without Server.ClearError, ASP.NET's usual error handling continues.
            Exception exception = Server.GetLastError();
        }

        protected void Session_End(Object sender, EventArgs e)
        {
            // Only CurrentUsers is decreased; AllUsers keeps the total number of sessions started
            // since the application started.
            Application.Lock();
            Application["CurrentUsers"] = (int)Application["CurrentUsers"] - 1;
            Application.UnLock();
        }

        protected void Application_End(Object sender, EventArgs e)
        {
        }
    }
}

using System.Globalization;
using System.Threading;
using System.Web;
using System.Web.Mvc;
using System.Xml.Serialization;
using System.Linq.Expressions;
using TellaLin.Web.Infrastructure;
using Utils;

namespace TellaLin.Web.Infrastructure
{
    /// <summary>
    /// Implements base controller.
    /// </summary>
    public class BaseController : Controller
    {
        /// <summary>
        /// Gets a value indicating whether asynchronous operations are disabled.
        /// </summary>
        protected override bool DisableAsyncSupport
        {
            // Returning true makes MVC run this controller through ExecuteCore synchronously, so
            // the culture set there applies to the action.
            get { return true; }
        }

        /// <summary>
        /// Client UICulture and Culture
        /// Setup culture and ui culture for current thread
        /// </summary>
        protected override void ExecuteCore()
        {
            CurrentLanguageStore languageStore = new CurrentLanguageStore();
            LanguageKey KeyLanguage = languageStore.GetPreferredLanguage();
            // KeyLanguage.ToString() must give a culture name .NET recognises, or the CultureInfo
            // constructor throws.
            CultureInfo ci = new CultureInfo(KeyLanguage.ToString());
            // CurrentCulture drives number and date formatting; CurrentUICulture selects
            // resources. Both must be set before base.ExecuteCore() runs the action.
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;

            base.ExecuteCore();
        }
    }
}

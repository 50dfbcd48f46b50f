/*
 * Handles sign-in, sign-out and password changes for a module, as an abstract MVC base controller.
 * Users sign in in one of three ways: through the logon form, through an external challenge for
 * callers on the local network (AutoLogin, then TellalinLoginCallback), or through an encrypted
 * query parameter (BackDoor). The last two decrypt a LoginQueryParameter, accept it only within a
 * minute of its timestamp and hand it to SingleSignOn. SingleSignOn validates the user through
 * Membership, signs in with the OWIN SignInManager and loads permissions from the module WCF
 * service into the session store. Password reset has two steps. ForgotPassword mails a link
 * carrying a Guid held in a static per-logon-name dictionary. ResetPassword checks that Guid,
 * mails a generated password, sets it under a technical account and then drops the key.
 */
using System.Globalization;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using System.Web.Mvc;
using System.Net;
using System.Xml.Linq;
using System.Collections.Concurrent;
using System.Collections.Generic;
using PrilaVia.Data;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using PrilaVia.Utils.Serialization;
using TellaLin.Core.Resources;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.MailingService.Dto;
using TellaLin.Core.Services.ProfileService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.AuthenticationService;
using TellaLin.Core.Wcf.Client.MailingService;
using TellaLin.Core.Wcf.Client.Module;
using TellaLin.Core.Wcf.Client.UserProfileService;
using TellaLin.Enums.Configuration;
using TellaLin.Enums.Mails;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Web.Controllers;
using TellaLin.Web.Infrastructure.Authentication;
using TellaLin.Web.Infrastructure.Encryption;
using TellaLin.Web.Infrastructure.Models;
using TellaLin.Web.Infrastructure.Resources;
using TellaLin.Web.Infrastructure.Validators;
using Microsoft.AspNet.Identity.Owin;
using Newtonsoft.Json;
using Ninject;
using System;
using System.Linq;
using System.Web;
using System.Web.Security;

namespace TellaLin.Web.Infrastructure.Controller
{
    /// <summary>
    /// TSessionStore supplies the per-session state (TpAuthentication, Checkcode, LoggedOnUser)
    /// that every sign-in path reads or writes.
    /// </summary>
    public abstract class AccountControllerBase<TSessionStore, TAppSettings> : ModuleController<TSessionStore, TAppSettings>
        where TSessionStore : SessionStoreBase
        where TAppSettings : class
    {
        /// <summary>
        /// One generator is shared by all instances and requests, so NextRandomNumber locks on it
        /// around each read.
        /// </summary>
        private static readonly RandomNumberGenerator random = RandomNumberGenerator.Create();

        /// <summary>
        /// These are factories rather than clients: each access to the matching property calls the
        /// factory again. When no factory is passed, each access resolves the delegate anew from
        /// the IoC kernel.
        /// </summary>
        private readonly Func<ModuleServiceDelegate> moduleService;
        private readonly Func<MailingServiceDelegate> mailingService;
        private readonly Func<AuthenticationServiceDelegate> authenticationService;
        private readonly Func<UserProfileServiceDelegate> userProfileService;


        private const string ORIGIN = "Account Controller";
        /// <summary>
        /// User name of the technical account that CreateTechnicalAccount builds for calls made on
        /// behalf of a user who is not signed in.
        /// </summary>
        private const string BACKGROUND_USER = "tp_background";
        /// <summary>
        /// Number of characters in a password generated by CreateKey.
        /// </summary>
        private const int KEY_LENGTH = 6;
        /// <summary>
        /// This is a static field of a generic class, so there is one dictionary per closed type,
        /// shared by all its requests. It holds at most one outstanding reset key per logon name,
        /// because a new request overwrites the old one. It lives only in memory, so keys do not
        /// survive a process restart.
        /// </summary>
        static ConcurrentDictionary<string, Guid> UnlockKeys { get; } = new ConcurrentDictionary<string, Guid>();


        /// <summary>
        /// Each null argument falls back to the IoC kernel or, for the user and sign-in managers,
        /// to the current OWIN context. Tests can therefore inject every dependency.
        /// </summary>
        protected AccountControllerBase(string moduleUrl,
                                        TpUserManager userManager,
                                        TpSignInManager signInManager,
                                        string defaultController = "Home",
                                        Func<MailingServiceDelegate> mailingServiceFunc = null,
                                        Func<ModuleServiceDelegate> moduleServiceFunc = null,
                                        Func<AuthenticationServiceDelegate> authenticationServiceFunc = null,
                                        Func<UserProfileServiceDelegate> userProfileServiceFunc = null,
                                        TSessionStore sessionStore = null,
                                        TAppSettings appSettings = null,
                                        ITechLogService techLogService = null,
                                        Func<HttpContextWrapper> httpContextWrapper = null,
                                        IMandantenConfigHandler mandantenConfiguration = null) :
            base(sessionStore, appSettings, techLogService, httpContextWrapper)
        {
            ModuleUrl = moduleUrl;
            DefaultController = defaultController;
            ServerSettings = IoC.Kernel.Get<ServerSettings>();
            MandantenServerSettings = IoC.Kernel.Get<IMandantenServerSettings>();
            UserManager = userManager ?? HttpContext.GetOwinContext().GetUserManager<TpUserManager>();
            SignInManager = signInManager ?? HttpContext.GetOwinContext().Get<TpSignInManager>();
            this.moduleService = moduleServiceFunc ?? (() => IoC.Kernel.Get<ModuleServiceDelegate>());
            this.mailingService = mailingServiceFunc ?? (() => IoC.Kernel.Get<MailingServiceDelegate>());
            this.authenticationService = authenticationServiceFunc ?? (() => IoC.Kernel.Get<AuthenticationServiceDelegate>());
            this.userProfileService = userProfileServiceFunc ?? (() => IoC.Kernel.Get<UserProfileServiceDelegate>());
            MandantenConfiguration = mandantenConfiguration ?? IoC.Kernel.Get<IMandantenConfigHandler>();
        }

        private IMandantenConfigHandler MandantenConfiguration { get; }
        private Microsoft.Owin.Security.IAuthenticationManager AuthenticationManager => HttpContext.GetOwinContext().Authentication;
        /// <summary>
        /// Invokes the factory on every read, so two reads within one method may yield different
        /// delegate instances.
        /// </summary>
        private ModuleServiceDelegate ModuleService => moduleService();
        private MailingServiceDelegate MailingService => mailingService();
        protected AuthenticationServiceDelegate AuthenticationService => authenticationService();
        private UserProfileServiceDelegate UserProfileService => userProfileService();
        protected string DefaultController { get; }
        /// <summary>
        /// Resolved from the kernel on every read rather than captured in the constructor.
        /// </summary>
        protected ServiceSettings ServiceSettings => IoC.Kernel.Get<ServiceSettings>();
        protected TpSignInManager SignInManager { get; }
        protected TpUserManager UserManager { get; }
        protected ServerSettings ServerSettings { get; }
        protected IMandantenServerSettings MandantenServerSettings { get; }

        /// <summary>
        /// The credential is a SHA-1 hash of today's date, the module password key for "TpCoreDb"
        /// and the date again. It therefore changes with TimeHelper.Today. The customer token is
        /// taken from the mandant configuration matching the request URL, and is null when none
        /// matches.
        /// </summary>
        private TpAuthentication CreateTechnicalAccount()
        {
            // The invariant culture makes the date string the same whatever the thread culture is,
            // so both sides can compute the same hash.
            var todayString = TimeHelper.Today.ToString(CultureInfo.InvariantCulture.DateTimeFormat.ShortDatePattern, CultureInfo.InvariantCulture);
            var customerToken = IoC.Kernel.Get<IMandantenConfigHandler>().GetMandantenConfigByUrl(HttpContext.Request.Url)?.CustomerToken;
            var pwd = IoC.Kernel.Get<ITechnicalAccounts>().GetModulePasswordKey("TpCoreDb");
            var token = new TpAuthentication(this.ServerSettings.CultureInfo, customerToken, BACKGROUND_USER,
                AuthentificationHelper.GetSha1Hash(todayString + pwd + todayString), ORIGIN);
            return token;
        }

        [AllowAnonymous]
        public async Task<ActionResult> AutoLogin(string returnUrl)
        {
            // The upper bound is exclusive, so the value lies in 1 to 99999. It is stored in the
            // session and sent through the callback URL so that TellalinLoginCallback can match
            // the response to this session.
            var checkcode = NextRandomNumber(1, 100000);
            SessionStore.Checkcode = checkcode.ToString();

            if (SessionStore.TpAuthentication == null)
            {
                // IPAddress.Parse throws on a malformed address string; a missing request or
                // address yields null instead.
                var remoteAddress = Request?.UserHostAddress != null ? IPAddress.Parse(Request.UserHostAddress) : null;
                var forwardedAddress = IpAddressEvaluator.GetXForwardedFor(HttpContext);

                // The external challenge is tried only when fallback login is switched off and the
                // direct caller is on the local network; every other caller goes to the logon
                // form.
                if (!ServiceSettings.UseFallbackLogin && IpAddressEvaluator.IsLocalNetworkAddress(remoteAddress))
                {
                    // When a proxy added an X-Forwarded-For address, that address must also be
                    // local to the host; otherwise the form is used.
                    if (forwardedAddress is null || IpAddressEvaluator.IsLocalAddressWithinHost(forwardedAddress))
                    {
                        // The return URL is made absolute so that new Uri accepts it, and the
                        // mandant is looked up from that URL to put its customer token into the
                        // callback.
                        returnUrl = PathHelper.ToAbsoluteUrl(returnUrl);
                        var mandantenCofig = MandantenConfiguration.GetMandantenConfigByUrl(new Uri(returnUrl));
                        var callbackUrl = Url.Action("TellalinLoginCallback", "Account", new
                        {
                            returnUrl,
                            checkcode,
                            customerToken = mandantenCofig?.CustomerToken
                        }, Request?.Url?.Scheme);
                        // Triggers an OWIN challenge for the "TellaLinAuth" scheme, which returns
                        // to TellalinLoginCallback with the encrypted parameter u.
                        return new ChallengeResult("TellaLinAuth", callbackUrl);
                    }
                }

                return RedirectToAction("LogOn", new { returnUrl });
            }

            // A session that already carries authentication is revalidated by passing the stored
            // hash with a "hash:" prefix, the same form SingleSignOn uses.
            if (Membership.ValidateUser(SessionStore.TpAuthentication.TpUser, string.Concat("hash:", SessionStore.TpAuthentication.TpHashedPwd)))
            {
                var id = CreateUserId(SessionStore.TpAuthentication.TpUser);
                await SignInManager.SignInAsync(new TpLoginUser { Id = id, UserName = SessionStore.TpAuthentication.TpUser }, false, false);
            }
            else return RedirectToAction("InvalidLicense", "Error");
            return RedirectToAction("Index", DefaultController);
        }

        public string ModuleUrl { get; private set; }

        /// <summary>
        /// Takes the same encrypted parameter as TellalinLoginCallback but does not compare a
        /// checkcode. The only freshness check is the one-minute window.
        /// </summary>
        [AllowAnonymous]
        public async Task<ActionResult> BackDoor(string returnUrl, string u)
        {
            SessionStore.HideMainHeader = true;

            var userInfo = GetUserInfoFromEncryptedParameter(u);

            // Timestamp is read as a tick count and later compared with the current UTC time, so
            // the sender must encode UTC ticks.
            var dateTime = new DateTime(userInfo.Timestamp);

            if (userInfo.TpAuthentication != null && userInfo.IsAuthenticated)
            {
                // Duration makes the difference absolute, so a timestamp up to a minute in the
                // future also passes. For example, 30 seconds old leads to SingleSignOn, while 90
                // seconds old leads to LogOn.
                var now = TimeHelper.Now().ToUniversalTime();
                //Ist innerhalb einer Minute nach dem er angemeldet wurde
                if (now.Subtract(dateTime).Duration() < new TimeSpan(0, 1, 0)) return await SingleSignOn(userInfo, returnUrl);
            }

            return RedirectToAction("LogOn", new { returnUrl });
        }

        [AllowAnonymous]
        public async Task<ActionResult> TellalinLoginCallback(string returnUrl, string u)
        {
            var userInfo = GetUserInfoFromEncryptedParameter(u);
            var dateTime = new DateTime(userInfo.Timestamp);

            // In addition to a valid, authenticated payload, the checkcode echoed back must equal
            // the one AutoLogin stored in this session.
            if (SessionStore != null && userInfo.TpAuthentication != null && userInfo.IsAuthenticated
                && userInfo.Checkcode == SessionStore.Checkcode)
            {
                var now = TimeHelper.Now().ToUniversalTime();
                if (now.Subtract(dateTime).Duration() < new TimeSpan(0, 1, 0))
                    return await SingleSignOn(userInfo, returnUrl);
            }

            return RedirectToAction("LogOn", new { returnUrl });
        }

        /// <summary>
        /// Decrypts u and deserializes the result as JSON into LoginQueryParameter.
        /// </summary>
        private LoginQueryParameter GetUserInfoFromEncryptedParameter(string u)
        {
            var encryption = new QuerystringParameterDecrypter();
            var userInfo = JsonConvert.DeserializeObject<LoginQueryParameter>(encryption.Decrypt(u));
            return userInfo;
        }

        /// <summary>
        /// Sign-in happens before permissions are loaded. A permission failure therefore sends the
        /// user back to LogOn, while an invalid user goes to the license error page.
        /// </summary>
        private async Task<ActionResult> SingleSignOn(LoginQueryParameter userInfo, string returnUrl)
        {
            if (Membership.ValidateUser(userInfo.TpAuthentication.TpUser, $"hash:{userInfo.TpAuthentication.TpHashedPwd}"))
            {
                var id = CreateUserId(userInfo.TpAuthentication.TpUser);
                await SignInManager.SignInAsync(new TpLoginUser { Id = id, UserName = userInfo.TpAuthentication.TpUser }, false, false);
                // Shows the user name whose ProviderUserKey text equals TpUser. If no user
                // matches, or the user list is null, TpUser itself is shown.
                SessionStore.LoggedOnUser = TpUserSelector.AllUsers?.Where(us => us.ProviderUserKey?.ToString() == userInfo.TpAuthentication.TpUser).Select(us => us.UserName).FirstOrDefault() ?? userInfo.TpAuthentication.TpUser;
                // Permissions are written onto this same stored object further down, so this
                // assignment must come first.
                SessionStore.TpAuthentication = userInfo.TpAuthentication;
                HashSet<string> permissions = null;
                TpFault fault;
                var faultMessage = string.Empty;

                permissions = GetPermissions(out fault, userInfo.TpAuthentication.CustomerToken, userInfo.TpAuthentication.TpUser);
                // GetPermissions returns null on failure, so a non-null result counts as success
                // when the fault is evaluated.
                if (!StaticServiceCallHelper.EvaluateFault(fault, permissions != null, ref faultMessage))
                {
                    ViewData.ModelState.AddModelError("common", faultMessage);
                    return RedirectToAction("LogOn", new { returnUrl });
                }

                SessionStore.TpAuthentication.Permissions = permissions.ToHashSet();

                // Only the site's own targets are followed; any other value falls back to the
                // default controller's Index.
                if (IsOwnRedirectTarget(returnUrl))
                    return Redirect(returnUrl);
                return RedirectToAction("Index", DefaultController);
            }
            return RedirectToAction("InvalidLicense", "Error");
        }

        private bool IsOwnRedirectTarget(string returnUrl)
        {
            if (string.IsNullOrEmpty(returnUrl)) return false;
            if (Url.IsLocalUrl(returnUrl)) return true;
            var requestUrl = Request?.Url;
            return requestUrl != null
                && Uri.TryCreate(returnUrl, UriKind.Absolute, out var target)
                && (target.Scheme == Uri.UriSchemeHttp || target.Scheme == Uri.UriSchemeHttps)
                && string.Equals(target.Host, requestUrl.Host, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// On success, fault is null and the result is a set, which is empty when the service
        /// returned nothing. On failure, the result is null and fault carries the service fault.
        /// That fault may itself be null when the transport call failed before the service
        /// answered.
        /// </summary>
        protected HashSet<string> GetPermissions(out TpFault fault, string customerToken, string logonName)
        {
            var permissions = new List<string>();

            bool wcfResult = false;
            TpFault callFault = null;
            var errorMsg = string.Empty;

            ModuleService(s =>
            {
                // The transport error text from SecuredWebCall is not used here; only the boolean
                // result and the service fault decide the outcome.
                wcfResult = StaticServiceCallHelper.SecuredWebCall(s as ICommunicationObject, out var callErrorMsg, delegate
                {
                    permissions = s.GetPermissionsForUser(out callFault, customerToken, logonName);
                });
            }, ClientSetting.Undefined);


            if (wcfResult && StaticServiceCallHelper.EvaluateFault(callFault, wcfResult, ref errorMsg))
            {
                fault = null;
                if (permissions.AreNotNullAndNotEmpty()) return permissions.ToHashSet();
                return new HashSet<string>();
            }
            fault = callFault;
            return null;
        }


        /// <summary>
        /// Only the logon method and any lookup error are set before rendering. A missing mandant
        /// produces a localized message, and any other exception shows its raw message.
        /// </summary>
        [HttpGet]
        public virtual ActionResult LogOn(string returnUrl = null)
        {
            LogonModel<TSessionStore> logonModel = new LogonModel<TSessionStore>() { ReturnUrl = returnUrl };

            try
            {
                logonModel.ServerLogonMethod = GetLogonMethod();
            }
            catch (TellaLin.Core.Wcf.Client.Mandant.MandantNotFoundException)
            {
                ModelState.AddModelError("Exception", Account.MandantNotFound);
            }
            catch (Exception ex)
            {
                ModelState.AddModelError("Exception", ex.Message);
            }

            return View(logonModel);
        }


        /// <summary>
        /// The URL comes from the HttpContextBase in the kernel rather than from this controller.
        /// Without a matching mandant, LogonMethod.Default is returned.
        /// </summary>
        private LogonMethod GetLogonMethod()
        {
            var domainName = IoC.Kernel.Get<HttpContextBase>().Request.Url;
            var mandantenCofig = IoC.Kernel.Get<IMandantenConfigHandler>().GetMandantenConfigByUrl(domainName);
            if (mandantenCofig == null) return LogonMethod.Default;
            return MandantenServerSettings.GetEmployeeLogonMethod(mandantenCofig.CustomerToken);

        }

        /// <summary>
        /// Returns the matches as JSON for GET requests.
        /// </summary>
        public virtual JsonResult Search(string term)
        {
            var matches = TpUserSelector.Search(term).ToList();
            return Json(matches, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public virtual ActionResult LogOn(LogonModel<TSessionStore> model)
        {
            model.ServerLogonMethod = GetLogonMethod();

            foreach (var error in model.Validate())
                ModelState.AddModelError(error.name, error.status);

            if (ModelState.IsValid)
            {
                // The user list is filled in before the password check, so a re-rendered form
                // after a failed logon still has its selection list.
                model.EnrichModel(TpUserSelector.AllUsers.Select(u => new SelectListItem
                {
                    Selected = false,
                    Text = u.UserName,
                    Value = u.ProviderUserKey?.ToString()
                }).ToList());


                // Unlike the single sign-on paths, this passes the plain password typed into the
                // form.
                if (Membership.ValidateUser(model.LogonName, model.Password))
                {
                    var id = CreateUserId(model.LogonName);
                    SignInManager.SignIn(new TpLoginUser { Id = id, UserName = model.LogonName }, false, false);
                    SessionStore.LoggedOnUser = model.UserName ?? model.LogonName;
                    var returnUrl = model.ReturnUrl;
                    // Only a relative path with a single leading slash is followed. "/Home/Index"
                    // is accepted, while "//host/path" and "/\host" are rejected even if
                    // IsLocalUrl allowed them.
                    if (Url.IsLocalUrl(returnUrl)
                        && returnUrl.Length > 1 && returnUrl.StartsWith("/")
                        && !returnUrl.StartsWith("//") && !returnUrl.StartsWith("/\\"))
                    {
                        return Redirect(returnUrl);
                    }
                    return RedirectToAction("Index", DefaultController);
                }
                ModelState.AddModelError("Exception", Account.PasswordDoesNotMatch);
            }
            return View(model);
        }

        /// <summary>
        /// Clears both the application cookie and the session's TpAuthentication, so AutoLogin will
        /// not revalidate the old session.
        /// </summary>
        public virtual ActionResult LogOff()
        {
            AuthenticationManager.SignOut("ApplicationCookie");
            SessionStore.TpAuthentication = null;
            return RedirectToAction("LogOn");
        }

        /// <summary>
        /// Treats any exception from the membership lookup as "not registered".
        /// </summary>
        public static bool IsUserRegistered(LogonModel<TSessionStore> model)
        {
            try
            {
                return Membership.GetUser(model.UserName) != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        [HttpGet]
        public ActionResult ForgotPassword()
        {
            ResetModel<TSessionStore> resetModel = new ResetModel<TSessionStore>();
            resetModel.ServerLogonMethod = GetLogonMethod();

            return View(resetModel);
        }

        [HttpPost]
        public ActionResult ForgotPassword(ResetModel<TSessionStore> model)
        {
            model.EnrichModel(TpUserSelector.AllUsers.Select(u => new SelectListItem
            {
                Selected = false,
                Text = u.UserName,
                Value = u.ProviderUserKey?.ToString()
            }).ToList());

            model.ServerLogonMethod = GetLogonMethod();

            foreach (var error in model.Validate())
                ModelState.AddModelError(error.name, error.status);

            if (ModelState.IsValid)
            {
                // Returns null on success; otherwise the fault message is attached to both the
                // LogonName and UserName fields of the form.
                var fault = SendPasswordResetMail(model.LogonName);
                if (fault != null)
                {
                    ModelState.AddModelError("LogonName", fault.Message);
                    ModelState.AddModelError("UserName", fault.Message);
                }
                else
                {
                    return RedirectToAction("ForgotPasswordSuccess");
                }
            }
            return View(model);
        }

        [HttpGet]
        public ActionResult ResetPassword(string logonName, Guid? magicKey)
        {
            Guid storedMagicKey;

            // The link is honoured only if its Guid equals the one stored for this logon name.
            // Because a later ForgotPassword replaces the stored key, only the newest link works.
            if (magicKey.HasValue && UnlockKeys.TryGetValue(logonName, out storedMagicKey) && storedMagicKey == magicKey.GetValueOrDefault())
            {
                var newPwd = CreateKey();

                TpFault fault;
                // The new password is mailed first and set only if the mail succeeded, so a failed
                // mail leaves the old password in force.
                SendNewPasswordByMail(logonName, newPwd, out fault);
                if (fault == null)
                    ResetUserPassword(logonName, newPwd, out fault);

                if (fault != null)
                    return View(new BaseModel<TSessionStore> { Exception = fault.Message });

                // The key is removed only after both steps succeed. A failing attempt can
                // therefore be retried with the same link.
                UnlockKeys.TryRemove(logonName, out storedMagicKey);

                return RedirectToAction("ResetPasswordSuccess");
            }
            return View(new BaseModel<TSessionStore> { Exception = Account.AuthenticationFailed });
        }

        [HttpGet]
        public ActionResult ForgotPasswordSuccess()
        {
            return View();
        }

        [HttpGet]
        public ActionResult ResetPasswordSuccess()
        {
            return View();
        }

        /// <summary>
        /// Impersonates the target user by setting Identity on the technical account, and sends the
        /// MD5-crypt hash of the new password. On failure the service fault is used, or else a
        /// fault built from the transport error text.
        /// </summary>
        private void ResetUserPassword(string logonName, string newPwd, out TpFault fault)
        {
            fault = null;
            var technicalAccount = CreateTechnicalAccount();
            technicalAccount.Identity = logonName;

            var errorMsg = string.Empty;

            var wcfResult = false;
            TpFault internalFault = null;

            AuthenticationService(s =>
            {
                wcfResult = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)s, out errorMsg, delegate
                {
                    internalFault = s.SetPassword(technicalAccount, Md5Crypt.ComputeHash(newPwd));
                });
            }, ClientSetting.Undefined);


            if (StaticServiceCallHelper.EvaluateFault(internalFault, wcfResult, ref errorMsg))
                return;

            fault = internalFault ?? new TpFault(errorMsg);
        }

        /// <summary>
        /// Returns null on success or a fault describing the first failure. Exceptions are logged
        /// and turned into faults rather than rethrown.
        /// </summary>
        private TpFault SendPasswordResetMail(string logonName)
        {
            TpFault fault = null;
            var technicalAccount = CreateTechnicalAccount();

            var wcfResult = false;
            string errorMsg = null;

            // Resource texts such as the mail subject and body are read while the CultureContext
            // for the server's culture is active.
            using (new CultureContext(ServerSettings.CultureInfo))
            {
                try
                {
                    // The old key is dropped before the lookup, so an earlier link stops working
                    // even if this request then fails.
                    UnlockKeys.TryRemove(logonName, out _);

                    UserProfileDto userProfile = null;
                    AuthenticationService(s =>
                    {
                        wcfResult = StaticServiceCallHelper.SecuredWebCall(s as ICommunicationObject, out errorMsg, delegate
                        {
                            // Only active users with exactly this logon name are searched, and the
                            // first result is taken.
                            userProfile = s.SearchAuthorizedUsers(out fault, technicalAccount, new UserSearchDto { LogonName = logonName, UserFiltering = TellaLin.Enums.Users.UserFiltering.Active }).FirstOrDefault();
                        });
                    }, ClientSetting.Undefined);


                    // Sets the message that is reported when the call itself succeeded but found
                    // no user.
                    if (userProfile == null) errorMsg = Account.AuthenticationFailed;
                    if (!StaticServiceCallHelper.EvaluateFault(fault, wcfResult, ref errorMsg) || userProfile == null)
                    {
                        return new TpFault(errorMsg);
                    }

                    if (string.IsNullOrEmpty(userProfile.Email))
                        return new TpFault(Account.UserHasNoEmail);

                    // A new random Guid becomes the one valid key for this logon name until the
                    // reset succeeds or another request replaces it.
                    var key = Guid.NewGuid();
                    UnlockKeys[logonName] = key;

                    var url = Url.Action("ResetPassword", "Account", new
                    {
                        logonName,
                        magicKey = key
                    }, Request?.Url?.Scheme);

                    // The three placeholders receive the user name, the absolute reset URL and the
                    // requesting IP address.
                    var unlockBody = string.Format(Account.PasswordResetRequestBody, userProfile.UserName, url, IpAddressEvaluator.GetRemoteIpAddress(null));

                    var userMailAddresses = new List<UserMailAddressDto>
                    {
                        new UserMailAddressDto { MailAddressType = MailAddressType.To, UserId = userProfile.Id }
                    };

                    MailingService(s =>
                    {
                        wcfResult = StaticServiceCallHelper.SecuredWebCall(s as ICommunicationObject, out errorMsg, delegate
                        {
                            fault = s.SendMail(
                                technicalAccount,
                                Account.PasswordResetRequestSubject,
                                unlockBody, userMailAddresses,
                                new List<PlainMailAddressDto>());
                        });
                    }, ClientSetting.Undefined);


                    if (!StaticServiceCallHelper.EvaluateFault(fault, wcfResult, ref errorMsg))
                        return new TpFault(errorMsg);

                }
                catch (Exception ex)
                {
                    IoC.TechLogService.LogException(this.GetType(), ex);
                    return new TpFault(ex.Message);
                }

            }
            return null;

        }

        /// <summary>
        /// Loads the profile while impersonating the user, then clears Identity before sending, so
        /// the mail goes out under the technical account itself.
        /// </summary>
        private void SendNewPasswordByMail(string logonName, string newPwd, out TpFault fault)
        {
            fault = null;
            var technicalAccount = CreateTechnicalAccount();
            technicalAccount.Identity = logonName;

            var errorMsg = string.Empty;

            var wcfResult = false;
            TpFault internalFault = null;

            UserProfileDetailsDto user = null;
            UserProfileService(s =>
            {
                wcfResult = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)s, out errorMsg, delegate
                {
                    user = s.LoadUserProfileDetails(out internalFault, technicalAccount, null).FirstOrDefault();
                });
            }, ClientSetting.Undefined);


            if (StaticServiceCallHelper.EvaluateFault(internalFault, wcfResult, ref errorMsg))
            {
                if (user == null)
                {
                    fault = new TpFault(Account.UserNotFound);
                    return;
                }

                if (string.IsNullOrEmpty(user.Email))
                {
                    fault = new TpFault(Account.UserHasNoEmail);
                    return;
                }

                // Builds a small HTML body: a greeting paragraph with a br element holding the
                // hint text, followed by the new password in an h4.
                var content = new XElement("div");
                var greeting = new XElement("p", Account.PasswordResetted);
                greeting.Add(new XElement("br", Account.PleaseUseTheNewPassword));
                content.Add(greeting);

                content.Add(new XElement("h4", newPwd));

                var body = content.ToString();

                var receiver =
                            new List<UserMailAddressDto> { new UserMailAddressDto
                            {
                                MailAddressType = MailAddressType.To,
                                UserId = user.Id
                            }
                };

                technicalAccount.Identity = string.Empty;
                MailingService(s =>
                {
                    wcfResult = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)s, out errorMsg, delegate
                    {
                        internalFault = s.SendMail(
                                            technicalAccount,
                                            Account.PasswordResetted,
                                            body, receiver,
                                            new List<PlainMailAddressDto>());
                    });
                }, ClientSetting.Undefined);


                if (StaticServiceCallHelper.EvaluateFault(internalFault, wcfResult, ref errorMsg))
                    return;
            }
            else
            {
                // A transport failure with no service fault is turned into a fault from the error
                // text. Without such text the fault stays null.
                if (internalFault == null && !string.IsNullOrEmpty(errorMsg))
                {
                    internalFault = new TpFault(errorMsg);
                }
            }

            fault = internalFault;
        }

        [Authorize]
        public ActionResult ChangePassword()
        {
            // An authenticated cookie without session authentication, for example after the
            // session expired, forces a logoff.
            if (SessionStore.TpAuthentication == null) return RedirectToAction("LogOff");
            return View();
        }

        [Authorize]
        [HttpPost]
        public ActionResult ChangePassword(ChangePasswordModel<TSessionStore> model)
        {
            if (SessionStore.TpAuthentication == null) return RedirectToAction("LogOff");
            if (ModelState.IsValid)
            {
                bool isSecured = false;
                // The old password hash is sent as the credential, so the service checks the old
                // password before setting the new hash.
                var newAuthentication = new TpAuthentication(
                    SessionStore.TpAuthentication.Culture,
                    SessionStore.TpAuthentication.CustomerToken,
                    SessionStore.TpAuthentication.TpUser,
                    Md5Crypt.ComputeHash(model.OldPassword),
                    ORIGIN);
                var newHashedPwd = Md5Crypt.ComputeHash(model.NewPassword);

                TpFault fault = null;
                var wcfResult = false;
                var errorMsg = string.Empty;

                AuthenticationService(s =>
                {
                    wcfResult = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)s, out errorMsg, delegate
                    {
                        fault = s.SetPassword(newAuthentication, newHashedPwd);
                    });
                }, ClientSetting.Undefined);


                if (StaticServiceCallHelper.EvaluateFault(fault, wcfResult, ref errorMsg))
                {
                    // Updating the session hash keeps later AutoLogin revalidation working with
                    // the new password.
                    SessionStore.TpAuthentication.TpHashedPwd = newHashedPwd;
                    isSecured = true;
                }

                if (isSecured)
                {
                    return RedirectToAction("ChangePasswordSuccess");
                }

                ModelState.AddModelError("Exception", Account.PasswordCouldNotBeChanged);
            }
            return View(model);
        }

        [Authorize]
        public ActionResult ChangePasswordSuccess()
        {
            return View();
        }

        /// <summary>
        /// Returns every user as label/value pairs, with ProviderUserKey text as the value, for GET
        /// requests.
        /// </summary>
        public ActionResult GetAllUsers()
        {
            var users = TpUserSelector.AllUsers.Select(u => new TpUserSelectorOption
            {
                label = u.UserName,
                value = u.ProviderUserKey?.ToString()
            });

            return Json(users, JsonRequestBehavior.AllowGet);
        }

        private string CreateUserId(string logonName)
        {
            return $"{logonName}@{typeof(TSessionStore).Assembly.GetName().Name}";
        }

        /// <summary>
        /// Builds a KEY_LENGTH character password. For each position it first draws a class from 1
        /// to 3, which picks lowercase, digit or uppercase. For example, drawing 2 and then byte 55
        /// appends '7'.
        /// </summary>
        public static string CreateKey()
        {
            var res = new StringBuilder();

            for (var i = 0; i < KEY_LENGTH; i++)
            {
                switch (NextRandomNumber(1, 4))
                {
                    case 1:
                        res.Append(Encoding.UTF8.GetChars(new[] { (byte)NextRandomNumber(97, 123) }).First());
                        break;
                    case 2:
                        res.Append(Encoding.UTF8.GetChars(new[] { (byte)NextRandomNumber(48, 58) }).First());
                        break;
                    default:
                        res.Append(Encoding.UTF8.GetChars(new[] { (byte)NextRandomNumber(65, 90) }).First());
                        break;
                }
            }
            return res.ToString();
        }

        /// <summary>
        /// maxValue is exclusive. Four random bytes form an unsigned integer, which is reduced
        /// modulo the range width and shifted by minValue. With (1, 4), a value of 10 gives 10 % 3
        /// + 1 = 2.
        /// </summary>
        private static int NextRandomNumber(int minValue, int maxValue)
        {
            var bytes = new byte[4];
            lock (random)
            {
                random.GetBytes(bytes);
            }
            return minValue + (int)(BitConverter.ToUInt32(bytes, 0) % (uint)(maxValue - minValue));
        }
    }
}

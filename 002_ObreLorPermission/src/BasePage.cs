/*
 * Shared page base that resolves the current user and gates pages on login, admin status,
 * permission codes and module lists, plus helpers for grids, drop-downs, cookies and uploads. The
 * logged-in user lives in Session["UserInfo"], and the Login overloads that change it go through
 * Login(BaseUserInfo, bool), which either stores the user via SetSession or clears the session,
 * cookie and forms ticket. UserInfo reads that entry and falls back to a guest built from the
 * client address, so IsAuthorized and the DAOs always get a user object. OnInit runs first and can
 * log in from an SUID request value before derived pages load. The module list is cached per
 * session under "_DTModule".
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using DotNet.Common;
using DotNet.Common.Business;
using DotNet.Common.DbUtilities;
using DotNet.Common.Model;
using DotNet.Common.Service;
using DotNet.Common.Utilities;

namespace ObreLor.Permission
{
    public class BasePage : System.Web.UI.Page
    {
        /// <summary>
        /// Folder under the web root that UpLoadFile saves into; by default files land in
        /// UploadFiles\&lt;categoryID&gt;\&lt;objectID&gt;.
        /// </summary>
        protected string UploadFiles = "UploadFiles";
        /// <summary>
        /// Ready-made HTML fragments for an enabled and a disabled mark, meant to be written into
        /// page markup as they are.
        /// </summary>
        protected string EnableState = "<font color=\"#CC0000\">√<font>";
        protected string DisableState = "<font color=\"#CC0000\">-<font>";
        protected bool ShowInformation = true;

        // 实例化数据库连接接口
        protected DotNet.Common.DbUtilities.IDbHelper DbHelper = DbHelperFactory.GetHelper();

        /// <summary>
        /// Per-instance cache behind UserInfo; the setter writes only here, never to the session.
        /// </summary>
        private DotNet.Common.Utilities.BaseUserInfo userInfo = null;

        protected string LangSaveConfirm = " You confirm must preserve? ";
        protected string LangDeleteConfirm = " You confirm must delete? ";
        protected string LangConfirm = " Please careful checkup data! The confirmation input is correct? ";

        protected string CompanyFullName = string.Empty;
        protected string SoftFullName = string.Empty;
        protected string Version = string.Empty;
        protected string IEDownloadUrl = string.Empty;
        protected string Designed = string.Empty;
        protected string Update = string.Empty;

        /// <summary>
        /// Redirect targets: CheckIsLogin sends visitors to UserNotLogin and CheckIsAdministrator
        /// sends them to UserIsNotAdminPage.
        /// </summary>
        protected string NotFindPage = "Index.aspx";
        protected string UserNotLogin = "Login.aspx";
        protected string AccessDenyPage = "Index.aspx";
        protected string UserIsNotAdminPage = "Index.aspx";

        protected bool SimpleManagerMode = true;
        /// <summary>
        /// The session entry wins whenever present; otherwise the cached field is returned, and
        /// only when that is also empty is a guest built. The guest takes the REMOTE_ADDR value as
        /// its ID, user name, real name and IP address, and it is cached in the field but never put
        /// in the session, so UserIsLogin still reports false for it.
        /// </summary>
        protected BaseUserInfo UserInfo
        {
            get
            {
                if (Session["UserInfo"] != null)
                {
                    userInfo = (BaseUserInfo) Session["UserInfo"];
                }

                if (userInfo == null)
                {
                    if (Session["UserInfo"] == null)
                    {
                        userInfo = new BaseUserInfo();
                        userInfo.ID = Context.Request.ServerVariables["REMOTE_ADDR"];
                        userInfo.Realname = Context.Request.ServerVariables["REMOTE_ADDR"];
                        userInfo.Username = Context.Request.ServerVariables["REMOTE_ADDR"];
                        userInfo.IPAddress = Context.Request.ServerVariables["REMOTE_ADDR"];
                        // A new BaseUserInfo with no role gets the Guest role, as SetSession does
                        // for logged-in users.
                        if (userInfo.Role.Length == 0)
                        {
                            userInfo.Role = DefaultRole.Guest.ToString();
                        }
                    }
                }

                return userInfo;
            }
            // Only replaces the cached field; the getter still prefers Session["UserInfo"]
            // whenever that is set.
            set { userInfo = value; }
            
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs before Page_Load of derived pages, so a request carrying SUID is logged in, or
        /// logged out if the SUID resolves to no user, before any page code reads UserInfo.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
           base.OnInit(e);
           GetParamter();
           if(this.SUID.Length>0)
           {
                Login(this.SUID);

           }
        }

        protected HtmlForm form1;

        /// <summary>
        /// Filled by GetParamter during OnInit and left empty when the request has no SUID value.
        /// </summary>
        public string SUID = string.Empty;

        /// <summary>
        /// HttpRequest's indexer searches the query string, form, cookies and server variables in
        /// turn, so SUID can come from any of them; when none has it, SUID stays empty and OnInit
        /// skips the login.
        /// </summary>
        public void GetParamter()
        {
            if (this.Page.Request["SUID"] != null)
            {
                this.SUID = this.Page.Request["SUID"].ToString();
            }
        }

        /// <summary>
        /// Returns the session value as text, or an empty string when the key is missing, so
        /// callers never get null.
        /// </summary>
        private string GetSession(string paramSession)
        {
            string returnValue = string.Empty;
            if (Session[paramSession] != null)
            {
                returnValue = Session[paramSession].ToString();
            }
            return returnValue;
        }

        //获取图片验证码的编号
        protected string CheckCodeImage
        {
            // An unset code reads as an empty string through GetSession.
            get { return GetSession("LoginCheckCode"); }
            set { Session["LoginCheckCode"] = value; }
        }

        /// <summary>
        /// Copies display settings from appSettings; a missing key yields null, which replaces the
        /// empty-string default of that field.
        /// </summary>
        protected void GetConfiguration()
        {
            CompanyFullName = System.Configuration.ConfigurationManager.AppSettings["CustomerCompanyName"];
            SoftFullName = System.Configuration.ConfigurationManager.AppSettings["SoftFullName"];
            Version = System.Configuration.ConfigurationManager.AppSettings["Version"];       
            IEDownloadUrl = System.Configuration.ConfigurationManager.AppSettings["IEDownloadUrl"];
            Designed = System.Configuration.ConfigurationManager.AppSettings["Designed"];
            Update = System.Configuration.ConfigurationManager.AppSettings["Update"];
        }

        /// <summary>
        /// Writes the configured web-service credentials onto whatever UserInfo returns: the
        /// session user if one is logged in, otherwise the cached guest.
        /// </summary>
        protected void GetConfig()
        {
            UserInfo.WebServiceUsername = BaseConfiguration.Instance.WebServiceUsername;
            UserInfo.WebServicePassword = BaseConfiguration.Instance.WebServicePassword;
        }

        // 异常错误操作
        public void LogException(Exception exception)
        {
            // Passes the current DbHelper and UserInfo, which may be the guest built from the
            // client address.
            BaseExceptionDao.LogException(DbHelper,UserInfo, exception);
        }

        // 下拉列表设定为选中状态
        public void SetDropDownListValue(DropDownList dropDownList, string selectedValue)
        {
            ListItem listItem;

            // The previous selection is cleared first so that only the matched item ends up
            // selected.
            if (dropDownList.SelectedItem != null)
            {
                dropDownList.SelectedItem.Selected = false;
            }
            // Match by Value first, then fall back to Text; e.g. items ("1","Red") and
            // ("2","Blue") with selectedValue "Blue" fail FindByValue, and the loop selects the
            // second item by its text.
            listItem = dropDownList.Items.FindByValue(selectedValue);
            if (listItem == null)
            {
                for (int i = 0; i < dropDownList.Items.Count; i++)
                {
                    if (dropDownList.Items[i].Text.Equals(selectedValue))
                    {
                        dropDownList.Items[i].Selected = true;
                        break;
                    }
                }
                // 为防止程序报错,确保有值可选!
                if (dropDownList.SelectedItem == null)
                {
                    // The inserted item uses selectedValue for both its text and its value and
                    // goes to index 0.
                    listItem = new ListItem(selectedValue, selectedValue);
                    dropDownList.Items.Insert(0, listItem);
                }
            }
            else
            {
                listItem.Selected = true;
            }
        }

        // 用户登陆的公共方法
        public bool UserIsLogin()
        {
            // A missing session is first given a chance to be restored from the Obrelor cookie;
            // the answer is then read from the session again, so a guest UserInfo never counts as
            // logged in.
            if (Session["UserInfo"] == null)
            {
                CheckCookie();
            }
            return (Session["UserInfo"] != null);
        }

        //判断用户是否是超级管理员;
        public bool UserIsAdministrator()
        {
            bool isAdministrator = false;
            if (UserIsLogin())
            {
                // Reads the session object directly rather than UserInfo, so the admin flag comes
                // only from a real login.
                DotNet.Common.Utilities.BaseUserInfo userInfo =(DotNet.Common.Utilities.BaseUserInfo)Session["UserInfo"];
                isAdministrator =userInfo.IsAdministrator;
            }
            return isAdministrator;
        }

        // 公共的检查代码
        public void CheckIsLogin()
        {
            if (!UserIsLogin())
            {
                // Response.Redirect with one argument ends the response, so code after a failed
                // check in the calling page does not run.
                Page.Response.Redirect(UserNotLogin);
            }
        }

        // 公共的检查代码
        public void CheckIsAdministrator()
        {
            // Login is checked first, so an anonymous visitor goes to the login page rather than
            // the not-admin page.
            CheckIsLogin();
            if (!UserIsAdministrator())
            {
                Page.Response.Redirect(UserIsNotAdminPage);
            }
        }

        // 权限的标志设置
        public bool IsAuthorized(string permissionCode)
        {
            // Checked through the current DbHelper for whatever UserInfo returns, including the
            // guest; Default.GetPermission opens DbHelper around a batch of these calls.
            return BaseResourcePermissionDao.Instance.CheckPermission(DbHelper,UserInfo, permissionCode);
        }

        // 权限
        public DataTable DTPermission
        {
            // The as cast yields null when nothing, or an object of another type, is stored under
            // the key.
            get { return GetFromSession("DTPermission") as DataTable; }
            set { AddSession("DTPermission", value); }
        }


        /// <summary>
        /// 获取选中的ID字符串数组
        /// </summary>
        /// <param name="gridView"></param>
        /// <returns></returns>
        public string[] GetSelecteIDs(GridView gridView)
        {
            // These overloads default to checked rows and a checkbox with ID chkSelected in the
            // first cell.
            return GetSelecteIDs(gridView, true);
        }

        /// <summary>
        /// 获取未选中的ID字符串数组
        /// </summary>
        /// <param name="gridView"></param>
        /// <returns></returns>
        public string[] GetUnSelecteIDs(GridView gridView)
        {
            return GetSelecteIDs(gridView, false);
        }

        /// <summary>
        /// 获取选中或未选中的ID字符串数组
        /// </summary>
        /// <param name="gridView"></param>
        /// <param name="paramChecked"></param>
        /// <returns></returns>
        public string[] GetSelecteIDs(GridView gridView, bool paramChecked)
        {
            return GetSelecteIDs(gridView, paramChecked, "chkSelected");
        }

        /// <summary>
        /// 获取选中或未选中的ID字符串数组
        /// </summary>
        /// <param name="gridView"></param>
        /// <param name="paramChecked"></param>
        /// <param name="paramControl"></param>
        /// <returns></returns>
        public string[] GetSelecteIDs(GridView gridView, bool paramChecked, string paramControl)
        {
            // Walks the rows, keeps only data rows, finds the checkbox in the first cell and
            // collects the DataKeys value of each row whose Checked equals paramChecked, skipping
            // empty keys. Rows without the checkbox are ignored; a control of another type under
            // that ID makes the cast throw.
            string[] returnStrings = new string[] { };
            string paramStrings = string.Empty;
            for (int i = 0; i < gridView.Rows.Count; i++)
            {
                if (gridView.Rows[i].RowType == DataControlRowType.DataRow)
                {
                    TableCell tableCell = gridView.Rows[i].Cells[0];
                    CheckBox checkBox = (CheckBox) tableCell.FindControl(paramControl);
                    if (checkBox != null)
                    {
                        if (checkBox.Checked == paramChecked)
                        {
                            string id = gridView.DataKeys[gridView.Rows[i].RowIndex].Value.ToString();
                            if (id.Length > 0)
                            {
                                paramStrings = paramStrings + id + ",";
                            }
                        }
                    }
                }
            }

            // Each kept key adds at least two characters, so this holds whenever anything was
            // collected; e.g. keys 3 and 7 build "3,7,", the trailing comma is cut and the split
            // gives {"3","7"}. With nothing collected the empty array is returned.
            if (paramStrings.Length > 1)
            {
                paramStrings = paramStrings.Substring(0, paramStrings.Length - 1);
                returnStrings = paramStrings.Split(',');
            }

            return returnStrings;
        }

        /// <summary>
        /// 获取选中的ID字符串数组
        /// </summary>
        /// <param name="dataGrid"></param>
        /// <returns></returns>
        public string[] GetSelecteIDs(DataGrid dataGrid)
        {
            return GetSelecteIDs(dataGrid, true);
        }

        /// <summary>
        /// 获取未选择的ID字符串数组
        /// </summary>
        /// <param name="dataGrid"></param>
        /// <returns></returns>
        public string[] GetUnSelecteIDs(DataGrid dataGrid)
        {
            return GetSelecteIDs(dataGrid, false);
        }

        /// <summary>
        /// 获取选中或未选中的ID字符串数组
        /// </summary>
        /// <param name="dataGrid"></param>
        /// <param name="paramChecked"></param>
        /// <returns></returns>
        public string[] GetSelecteIDs(DataGrid dataGrid, bool paramChecked)
        {
            return GetSelecteIDs(dataGrid, paramChecked, "chkSelected");
        }

        /// <summary>
        /// 获取选中或未选中的ID字符串数组
        /// </summary>
        /// <param name="dataGrid"></param>
        /// <param name="paramChecked"></param>
        /// <param name="paramControl"></param>
        /// <returns></returns>
        public string[] GetSelecteIDs(DataGrid dataGrid, bool paramChecked, string paramControl)
        {
            // Works like the GridView version but without a row-type check, since DataGrid.Items
            // holds only data items and no header, footer or pager rows. DataKeys entries are
            // objects here, so ToString is called on the entry itself.
            string[] returnStrings = new string[] { };
            string paramStrings = string.Empty;
            for (int i = 0; i < dataGrid.Items.Count; i++)
            {
                TableCell tableCell = dataGrid.Items[i].Cells[0];
                CheckBox checkBox = (CheckBox) tableCell.FindControl(paramControl);
                if (checkBox != null)
                {
                    if (checkBox.Checked == paramChecked)
                    {
                        string id = dataGrid.DataKeys[dataGrid.Items[i].ItemIndex].ToString();
                        if (id.Length > 0)
                        {
                            paramStrings = paramStrings + id + ",";
                        }
                    }
                }
            }

            // Same trim-and-split as the GridView version; with nothing selected the empty array
            // is returned.
            if (paramStrings.Length > 1)
            {
                paramStrings = paramStrings.Substring(0, paramStrings.Length - 1);
                returnStrings = paramStrings.Split(',');
            }

            return returnStrings;
        }

        // 保存Cookie
        public void SaveCookie(string userName, string paramPassword)
        {
            // 创建Cookie
            HttpCookie httpCookie = new HttpCookie("Obrelor");
            // The user name is always stored. The password is stored only when
            // BaseSystemInfo.SavePassword is on, and CheckCookie reads it back only under the same
            // condition.
            httpCookie.Values["CurrentUsername"] = userName;
            if (BaseSystemInfo.SavePassword)
            {
                httpCookie.Values["CurrentPassword"] = paramPassword;
            }
            // Expires 30 days from now, so the browser keeps the cookie across sessions.
            httpCookie.Expires = DateTime.Now + new TimeSpan(30, 0, 0, 0);
            Response.Cookies.Add(httpCookie);
        }

        // 清除Cookie
        public void ClearCookie()
        {
            // 创建Cookie
            HttpCookie httpCookie = new HttpCookie("Obrelor");
            // A cookie of the same name with an expiry in the past makes the browser discard the
            // stored one; it carries no values.
            httpCookie.Expires = DateTime.Parse("1978-05-19");
            Response.Cookies.Add(httpCookie);
        }

        // 登陆和系统的Cookie结合
        public HttpCookie CheckCookie()
        {
            string currentUsername = string.Empty;
            string currentPassword = string.Empty;
            // Logs in from the cookie only when a user name is present and SavePassword is on; a
            // missing password value means logging in with an empty string. The cookie, or null if
            // absent, is returned whether or not the login succeeded.
            HttpCookie reqCookies = Request.Cookies["Obrelor"];
            if (reqCookies != null)
            {
                if (reqCookies.Values["CurrentUsername"] != null)
                {
                    currentUsername = reqCookies.Values["CurrentUsername"].ToString();
                    if (BaseSystemInfo.SavePassword)
                    {
                        if (reqCookies.Values["CurrentPassword"] != null)
                        {
                            currentPassword = reqCookies.Values["CurrentPassword"].ToString();
                        }
                        // This overload neither persists the cookie again nor issues a forms
                        // ticket, and it stores the session only on an OKAdministrator status.
                        Login(currentUsername, currentPassword);
                    }
                }
            }
            return reqCookies;
        }

        public BaseUserInfo Login(string paramSUID)
        {
            string returnStatusCode = string.Empty;
            string returnStatusMessage = string.Empty;
            // Calls the service with the current UserInfo, then hands the result to
            // Login(userInfo, false), so a result without ID clears the cookie, forms ticket and
            // session.
            BaseUserInfo userInfo = ServiceManager.Instance.LoginService.LoginBySUID(UserInfo, paramSUID, ref returnStatusCode, ref returnStatusMessage);
            Login(userInfo, false);

            return userInfo;
        }

        // 用户登陆的公共方法
        public BaseUserInfo Login(string paramUserName, string paramPassword)
        {
            // Neither writes the cookie nor redirects with a forms ticket.
            return Login(paramUserName, paramPassword, false, false);
        }

        // 用户登陆的公共方法
        public BaseUserInfo Login(string paramUserName, string paramPassword, bool paramPersistCookie, bool paramFormsAuthentication)
        {
            string returnStatusCode = string.Empty;
            string returnStatusMessage = string.Empty;
            return Login(paramUserName, paramPassword, paramPersistCookie, paramFormsAuthentication, out returnStatusCode, out returnStatusMessage);
        }

        // 用户登陆的公共方法
        public BaseUserInfo Login(
                   string userName,
                   string password,
                   bool persistCookie,
                   bool formsAuthentication,
                   out string returnStatusCode,
                   out string returnStatusMessage)
        {
            BaseUserInfo userInfo = ServiceManager.Instance.LoginService.UserLogin(UserInfo, userName, password, out returnStatusCode, out returnStatusMessage);

            // Only this exact status code stores the session and, when asked, the cookie; any
            // other status returns the service's result with session and cookie untouched, and the
            // caller reads returnStatusCode to tell why.
            if (returnStatusCode.Equals(DotNet.Common.Utilities.StatusCode.OKAdministrator.ToString()))
            {
                if (persistCookie)
                {
                    // 保存Cookie
                    // 创建Cookie
                    SaveCookie(userName, password);
                }
                Login(userInfo, formsAuthentication);
            }
            return userInfo;
        }

        // 用户登陆的公共方法
        public BaseUserInfo Login(DotNet.Common.DbUtilities.IDbHelper myDbHelper, string paramUserName, string paramPassword)
        {
            string returnCode = string.Empty;

            // Replaces the page's helper for every later call on this page, not just for this
            // login.
            DbHelper = myDbHelper;
            
            BaseUserDao userDao = new BaseUserDao(DbHelper,UserInfo);

            // Works straight through BaseUserDao with the client address and discards the return
            // code; unlike the other overloads it never writes the session or the cookie.
            BaseUserInfo userInfo = userDao.Login(paramUserName, paramPassword, Request.ServerVariables["REMOTE_ADDR"], out returnCode);

            return userInfo;
        }

        public void Login(BaseUserInfo userInfo, bool redirectFrom)
        {
            // A null user or one without ID counts as a failed login and logs the visitor out
            // completely.
            if ( userInfo != null && !string.IsNullOrEmpty(userInfo.ID) )
            {
                SetSession(userInfo);
                if (redirectFrom)
                {
                    // Issues a non-persistent forms ticket for the name Obrelor and redirects to
                    // the return URL or the default page, ending the response.
                    FormsAuthentication.RedirectFromLoginPage("Obrelor" , false );
                }
            }
            else
            {
                //Cookie清除
                ClearCookie();
                FormsAuthentication.SignOut();
                Session["UserInfo"] = null;
            }
        }

        public void SetSession(BaseUserInfo userInfo)
        {
            // Expects a non-null userInfo with a non-null ID; an empty ID leaves the session
            // unchanged.
            if (userInfo.ID.Length > 0)
            {
                if (userInfo.Role.Length == 0)
                {
                    userInfo.Role = DefaultRole.Guest.ToString();
                }
                Session["UserInfo"] = userInfo;
            }
        }

        #region 对二级缓存的操作

        public string SortExpression
        {
            get
            {
                // Defaults are written back into ViewState on first read, so they round-trip with
                // the page like a value that was set.
                if (ViewState["sortExpression"] == null)
                {
                    ViewState["sortExpression"] = "CreateDate";
                }
                return ViewState["sortExpression"].ToString();
            }
            set { ViewState["sortExpression"] = value; }
        }

        public string SortDire
        {
            get
            {
                if (ViewState["sortDire"] == null)
                {
                    ViewState["sortDire"] = "DESC";
                }
                return ViewState["sortDire"].ToString();
            }
            set { ViewState["sortDire"] = value; }
        }

        public void AddSession(string key, object myObject)
        {
            // Session.Add replaces any value already stored under the same key.
            HttpContext.Current.Session.Add(key, myObject);
        }

        public object GetFromSession(string key)
        {
            return HttpContext.Current.Session[key];
        }
        
        #endregion

        #region 文件相关的方法

        // 上传文件
        public string UpLoadFile(string categoryID, string objectID, HttpPostedFile httpPostedFile, ref string loadDirectory, bool deleteFile)
        {
            // Paths are built with backslashes under <web root>\UploadFiles.
            string webRoot = this.Page.Server.MapPath("~/") + UploadFiles + "\\";
            if (loadDirectory.Length == 0)
            {
                // The default is written back through ref, so the caller, and later files in
                // UpLoadFiles's loop, reuse it.
                loadDirectory = categoryID + "\\" + objectID;
            }
            string fullPath = webRoot + loadDirectory;
            if (deleteFile)
            {
                // With deleteFile the whole target directory and its contents are removed before
                // saving, leaving only the new file.
                if (System.IO.Directory.Exists(fullPath))
                {
                    System.IO.Directory.Delete(fullPath, true);
                }
            }
            // CreateDirectory does nothing when the directory already exists.
            System.IO.Directory.CreateDirectory(fullPath);
            // 服务器端文件名
            string serverName = Server.HtmlEncode(System.IO.Path.GetFileName(httpPostedFile.FileName));
            // 数据库保存的有效文件名
            string fileName = loadDirectory + "\\" + serverName;
            // 物理磁盘中保存文件的位置
            string filePhysicalPath = fullPath + "\\" + serverName;
            // 上传文件中
            httpPostedFile.SaveAs(filePhysicalPath);
            // Worked example: categoryID "Doc", objectID "12", an empty loadDirectory and a posted
            // file "C:\tmp\a.txt" give loadDirectory "Doc\12", save to <web
            // root>\UploadFiles\Doc\12\a.txt and return "Doc\12\a.txt"; GetFileName drops the
            // client's directory part.
            return fileName;
        }

        public string UpLoadFile(string categoryID, string objectID, string loadDirectory, bool deleteFile)
        {
            // Takes the first posted file, so at least one must be present; loadDirectory is
            // passed by value here, so a default chosen inside is not returned.
            return UpLoadFile(categoryID, objectID, this.Page.Request.Files[0], ref loadDirectory, deleteFile);
        }

        public string UpLoadFiles(string categoryID, string objectID, string upLoadDirectory)
        {
            // Empty uploads are skipped and nothing is deleted. All files go to the same
            // directory, and only the path of the last saved file is returned, or an empty string
            // if no file had content.
            string returnFileName = string.Empty;

            // 支持多文件批量上传
            for (int i = 0; i < this.Page.Request.Files.Count; i++)
            {
                if (this.Page.Request.Files[i].ContentLength > 0)
                {
                    returnFileName = UpLoadFile(categoryID, objectID, this.Page.Request.Files[i], ref upLoadDirectory, false);
                }
            }

            return returnFileName;
        }
        #endregion

        /// <summary>
        /// 根据不同的文件类型设定图标
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public string GetFileIcon(string fileName)
        {
            string imageIcon = "Themes/Default/Images/Download.gif";
            string extension = System.IO.Path.GetExtension(fileName);
            if (string.IsNullOrEmpty(extension))
            {
                return imageIcon;
            }
            // Example: "Report.PDF" gives suffix "pdf", and Themes/Default/Images/pdf.png is used
            // if that file exists on disk; a name with no extension, or one ending in a dot, keeps
            // the download icon.
            string suffix = extension.ToLower().Substring(1);
            if (System.IO.File.Exists(this.Page.Server.MapPath("~/") + "Themes/Default/Images/" + suffix + ".png"))
            {
                imageIcon = "Themes/Default/Images/" + suffix + ".png";
            }

            return imageIcon;
        }

        protected bool CheckLAN()
        {
            if (UserInfo.IPAddress.Substring(0, 3) == "127" || UserInfo.IPAddress.Substring(0, 3) == "192" || UserInfo.IPAddress.Substring(0, 3) == "10.")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        protected void CloseWindow()
        {
            // Writes the script straight into the response output, so the browser runs it as it
            // parses the page.
            this.Page.Response.Write("<script language=\"JavaScript\">");
            this.Page.Response.Write("window.close();");
            this.Page.Response.Write("</script>");
        }

        /// <summary>
        /// 判断当前的用户是否具有某页面菜单的权限
        /// </summary>
        /// <param name="moduleCode"></param>
        /// <returns></returns>
        public bool ModuleIsAuthorized(string moduleCode)
        {
            // Administrators pass without loading the module list.
            if (UserInfo.IsAdministrator)
            {
                return true;
            }

            // Otherwise the module code must appear in DTModule's code column; reading DTModule
            // loads the list on first use.
            return BaseBusinessLogic.Exists(DTModule, BaseModuleTable.FieldCode, moduleCode);
        }

        protected void GetModuleList()
        {
            // 这里要缓存页面的集合
            BaseModuleDao baseModuleDao = new BaseModuleDao(DbHelper,UserInfo);
            // Administrators get every module, other users only the ones linked to their ID.
            if (UserInfo.IsAdministrator)
            {
                DTModule = baseModuleDao.GetDT();
            }
            else
            {
                DTModule = baseModuleDao.GetListByUser(UserInfo.ID);
            }
            // The Enabled = 1 filter and the sort-code ordering are applied after the table is
            // stored. It stays cached in the session, so later changes to the user's modules show
            // up only once "_DTModule" is cleared.
            BaseBusinessLogic.SetFilter(DTModule, BaseModuleTable.FieldEnabled, "1");
            DTModule.DefaultView.Sort = BaseModuleTable.FieldSortCode;
        }

        protected DataTable DTModule
        {
            get
            {
                // Checks the raw session key; GetModuleList fills it through the setter before the
                // read below.
                if ( HttpContext.Current.Session["_DTModule"] == null)
                {
                    GetModuleList();
                }

                return GetFromSession("_DTModule") as DataTable;
            }
            set { AddSession("_DTModule", value); }
        }
    }
}

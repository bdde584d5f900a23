using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Security.Principal;
using System.Web;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web
{
	/// <summary>
	/// What one request brings to the applet: the posted control values and the user.
	/// </summary>
	public class VisualContext
	{
		private readonly Dictionary<String, object> m_ControlValues = new Dictionary<String, object>();
		private readonly IPrincipal m_CurrentUser;

		public VisualContext(IPrincipal p_CurrentUser)
		{
			m_CurrentUser = p_CurrentUser;
		}

		public Dictionary<String, object> ControlValues { get { return m_ControlValues; } }
		public IPrincipal CurrentUser { get { return m_CurrentUser; } }
	}

	/// <summary>
	/// Base of the pages of an applet: hands each request to the session's applet.
	/// </summary>
	public class Page : System.Web.UI.Page, IPostBackEventHandler
	{
		private String m_HeaderTitle;

		/// <summary>
		/// The page's title, shown in its title and its navigation bar.
		/// </summary>
		public String HeaderTitle
		{
			get { return m_HeaderTitle; }
			set { m_HeaderTitle = value; }
		}

		/// <summary>
		/// The applet that Global.asax put into the session.
		/// </summary>
		public ChildVisualApplet Applet
		{
			get { return Session["Applet"] as ChildVisualApplet; }
		}

		protected override void OnLoad(EventArgs e)
		{
			Applet.LoadPage(this);
			base.OnLoad(e);
		}

		protected override void OnPreRender(EventArgs e)
		{
			// __doPostBack must be there for the pop-up's callback
			ClientScript.GetPostBackEventReference(this, "");
			base.OnPreRender(e);
		}

		/// <summary>
		/// __doPostBack('__Page', name) raises the applet's method of that name.
		/// </summary>
		public void RaisePostBackEvent(String p_EventArgument)
		{
			Applet.RaiseEvent(p_EventArgument);
		}
	}

	/// <summary>
	/// An applet that drives its pages: it keeps its state and components in the session,
	/// opens on a GET of its PageUrl and answers the events of its controls.
	/// </summary>
	public abstract class ChildVisualApplet
	{
		#region Members
		private readonly Dictionary<String, object> m_State = new Dictionary<String, object>();
		private readonly Dictionary<String, String> m_Views = new Dictionary<String, String>();
		private readonly ComponentList m_CompList = new ComponentList();
		private VisualContext m_VContext;
		private Page m_Page;
		private bool m_PerformToWindow;
		#endregion

		#region Overridables
		protected abstract String PageUrl { get; }

		public abstract Result InitView();

		protected virtual Result InitialLoad()
		{
			return Result.Success;
		}

		protected virtual Result SetDefaultValues()
		{
			return Result.Success;
		}

		/// <summary>
		/// Forgets which view each container shows.
		/// </summary>
		protected virtual void CleanUpStateSettings()
		{
			m_Views.Clear();
		}
		#endregion

		#region Properties
		protected internal ComponentList CompList { get { return m_CompList; } }
		protected internal VisualContext VContext { get { return m_VContext; } }
		protected IPrincipal CurrentUser { get { return m_Page.User; } }

		/// <summary>
		/// The application's virtual path with no trailing '/'.
		/// </summary>
		protected String PagePath { get { return m_Page.Request.ApplicationPath.TrimEnd('/'); } }

		/// <summary>
		/// False: an error box raised from the pop-up shows on the main page; true: on the pop-up.
		/// </summary>
		protected bool PerformToWindow
		{
			get { return m_PerformToWindow; }
			set { m_PerformToWindow = value; }
		}
		#endregion

		#region State
		protected object GetStateValue(String p_Key)
		{
			object value;
			m_State.TryGetValue(p_Key, out value);
			return value;
		}

		protected void SaveStateValue(String p_Key, object p_Value)
		{
			m_State[p_Key] = p_Value;
		}

		protected void ClearStateValue(String p_Key)
		{
			m_State.Remove(p_Key);
		}
		#endregion

		#region Views
		protected Control FindControl(String p_ID)
		{
			return m_Page.FindControl(p_ID);
		}

		/// <summary>
		/// Shows p_Url: a redirect unless it is the page being loaded.
		/// </summary>
		protected Result SetViewPage(String p_Url)
		{
			if (!String.Equals(p_Url, m_Page.Request.Path, StringComparison.OrdinalIgnoreCase))
			{
				m_Page.Response.Redirect(p_Url, false);
			}
			return Result.Success;
		}

		/// <summary>
		/// Puts the user control at p_Path into the container and remembers it for later requests.
		/// </summary>
		protected Result SwapView(String p_ContainerClientID, String p_Path)
		{
			m_Views[p_ContainerClientID] = p_Path;
			UserControlContainer container = m_Page.FindControl(p_ContainerClientID) as UserControlContainer;
			if (container != null)
			{
				container.ShowView(p_Path);
			}
			return Result.Success;
		}

		internal String GetView(String p_ContainerClientID)
		{
			String path;
			m_Views.TryGetValue(p_ContainerClientID, out path);
			return path;
		}

		/// <summary>
		/// The response shows a modal box with the title and an iframe on p_Url.
		/// </summary>
		protected Result OpenModalWindow(String p_Url, int p_Width, int p_Height, String p_Title)
		{
			m_Page.ClientScript.RegisterStartupScript(typeof(ChildVisualApplet), "modal", String.Format(
				"<div class=\"modal\" style=\"position:fixed;top:0;left:0;right:0;bottom:0;background:rgba(0,0,0,.3)\">" +
				"<div style=\"margin:40px auto;width:{1}px;background:#fff;border:1px solid #888\"><b>{3}</b>" +
				"<iframe src=\"{0}\" width=\"{1}\" height=\"{2}\" frameborder=\"0\"></iframe></div></div>",
				HttpUtility.HtmlAttributeEncode(p_Url), p_Width, p_Height, HttpUtility.HtmlEncode(p_Title)), false);
			return Result.Success;
		}

		/// <summary>
		/// The pop-up's response posts the main page back, which closes the box; a method name in
		/// p_Callback is raised on that postback.
		/// </summary>
		protected Result CloseModalView(object p_Callback, object[] p_Args)
		{
			RegisterScript("parent.__doPostBack('__Page','" + HttpUtility.JavaScriptStringEncode(p_Callback as String ?? "") + "');");
			return Result.Success;
		}

		protected void OpenErrorBox(Result p_Result)
		{
			RegisterScript((m_PerformToWindow ? "window" : "parent") + ".alert('" + HttpUtility.JavaScriptStringEncode(p_Result.Message) + "');");
		}

		private void RegisterScript(String p_Script)
		{
			m_Page.ClientScript.RegisterStartupScript(typeof(ChildVisualApplet), p_Script, p_Script, true);
		}
		#endregion

		#region Requests
		/// <summary>
		/// The first value whose control ID contains p_Part, or null.
		/// </summary>
		protected object GetControlValueContaining(String p_Part)
		{
			foreach (KeyValuePair<String, object> pair in m_VContext.ControlValues)
			{
				if (pair.Key.Contains(p_Part))
				{
					return pair.Value;
				}
			}
			return null;
		}

		/// <summary>
		/// Takes a page's request: a postback gathers the control values; a GET of PageUrl opens
		/// the applet, and every GET runs InitialLoad.
		/// </summary>
		internal void LoadPage(Page p_Page)
		{
			m_Page = p_Page;
			m_VContext = new VisualContext(p_Page.User);
			m_PerformToWindow = false;
			if (p_Page.IsPostBack)
			{
				PostValues(p_Page);
				return;
			}
			Result res = Result.Success;
			if (String.Equals(p_Page.Request.Path, PageUrl, StringComparison.OrdinalIgnoreCase))
			{
				CleanUpStateSettings();
				res = SetDefaultValues();
				res += InitView();
			}
			res += InitialLoad();
			if (!res.IsSuccess)
			{
				OpenErrorBox(res);
			}
		}

		private void PostValues(Control p_Parent)
		{
			foreach (Control control in p_Parent.Controls)
			{
				IValueControl valueControl = control as IValueControl;
				if (valueControl != null)
				{
					m_VContext.ControlValues[control.ID] = valueControl.PostValue();
				}
				PostValues(control);
			}
		}

		/// <summary>
		/// Calls the applet's method p_Method with p_Args converted to its parameter types; a Result
		/// that is not a success goes to OpenErrorBox.
		/// </summary>
		internal void RaiseEvent(String p_Method, params String[] p_Args)
		{
			m_PerformToWindow = false;
			if (String.IsNullOrEmpty(p_Method))
			{
				return;
			}
			MethodInfo method = GetType().GetMethod(p_Method);
			ParameterInfo[] parameters = method.GetParameters();
			object[] args = new object[parameters.Length];
			for (int i = 0; i < args.Length; i++)
			{
				args[i] = Convert.ChangeType(p_Args[i], parameters[i].ParameterType, CultureInfo.InvariantCulture);
			}
			Result res = (Result)method.Invoke(this, args);
			if (!res.IsSuccess)
			{
				OpenErrorBox(res);
			}
		}
		#endregion
	}
}

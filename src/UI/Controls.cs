using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A control whose posted value goes into VContext.ControlValues under its ID.
	/// </summary>
	public interface IValueControl
	{
		object PostValue();
	}

	/// <summary>
	/// Reads and writes the members of the components that controls are bound to.
	/// </summary>
	internal class Binding
	{
		internal static ChildVisualApplet Applet(Control p_Control)
		{
			return ((Welririx.UI.Web.Page)p_Control.Page).Applet;
		}

		/// <summary>
		/// The applet's component under p_ComponentID, or null.
		/// </summary>
		internal static object Component(Control p_Control, String p_ComponentID)
		{
			return p_ComponentID == null ? null : Applet(p_Control).CompList.GetByID(p_ComponentID);
		}

		/// <summary>
		/// The member's value as text; a NullDefault shows empty.
		/// </summary>
		internal static String Shown(object p_Component, String p_Member)
		{
			object value = p_Component.GetType().GetProperty(p_Member).GetValue(p_Component, null);
			return value.Equals(NullDefault.For(value.GetType())) ? "" : Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// A text box that may be bound to a member (DataMember) of a component (ComponentID).
	/// </summary>
	public class EditBox : TextBox, IValueControl
	{
		private String m_ComponentID;
		private String m_DataMember;

		public String ComponentID { get { return m_ComponentID; } set { m_ComponentID = value; } }
		public String DataMember { get { return m_DataMember; } set { m_DataMember = value; } }

		/// <summary>
		/// Writes the text, converted to the member's type (empty: its NullDefault), into the component.
		/// </summary>
		public object PostValue()
		{
			object component = Binding.Component(this, m_ComponentID);
			if (component != null)
			{
				PropertyInfo property = component.GetType().GetProperty(m_DataMember);
				property.SetValue(component, Text.Length == 0 ? NullDefault.For(property.PropertyType)
					: Convert.ChangeType(Text, property.PropertyType, CultureInfo.InvariantCulture), null);
			}
			return Text;
		}

		protected override void OnPreRender(EventArgs e)
		{
			object component = Binding.Component(this, m_ComponentID);
			if (component != null)
			{
				Text = Binding.Shown(component, m_DataMember);
			}
			base.OnPreRender(e);
		}
	}

	/// <summary>
	/// A drop-down that selects DefaultValue on its first render and raises Event on a change.
	/// </summary>
	public class DropDownBox : DropDownList, IValueControl
	{
		private String m_DefaultValue;
		private String m_Event;

		public String DefaultValue { get { return m_DefaultValue; } set { m_DefaultValue = value; } }
		public String Event { get { return m_Event; } set { m_Event = value; } }

		public object PostValue()
		{
			return SelectedValue;
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			Binding.Applet(this).RaiseEvent(m_Event);
		}

		protected override void OnPreRender(EventArgs e)
		{
			if (!Page.IsPostBack && m_DefaultValue != null)
			{
				SelectedValue = m_DefaultValue;
			}
			base.OnPreRender(e);
		}
	}

	/// <summary>
	/// A button that raises the applet's method named in Event.
	/// </summary>
	public class Button : System.Web.UI.WebControls.Button
	{
		private String m_Event;

		public String Event { get { return m_Event; } set { m_Event = value; } }

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			Binding.Applet(this).RaiseEvent(m_Event);
		}
	}

	/// <summary>
	/// A panel with its caption (GroupingText).
	/// </summary>
	public class GroupBox : Panel
	{
	}

	/// <summary>
	/// Shows the page's HeaderTitle.
	/// </summary>
	public class NavigationBar : Control
	{
		protected override void Render(HtmlTextWriter writer)
		{
			writer.Write("<h2 class=\"navigationbar\">" + HttpUtility.HtmlEncode(((Welririx.UI.Web.Page)Page).HeaderTitle) + "</h2>");
		}
	}

	/// <summary>
	/// Holds the user control that the applet swapped in; it is loaded again on each request.
	/// </summary>
	public class UserControlContainer : PlaceHolder
	{
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			ShowView(Binding.Applet(this).GetView(ClientID));
		}

		internal void ShowView(String p_Path)
		{
			Controls.Clear();
			if (p_Path != null)
			{
				Control view = Page.LoadControl(p_Path);
				view.ID = "view";
				Controls.Add(view);
			}
		}
	}

	/// <summary>
	/// The posted state of a grid: the keys checked for deletion, whose rows it no longer shows.
	/// </summary>
	public class GridState
	{
		private readonly List<String> m_DeletedKeys = new List<String>();

		public List<String> DeletedKeys { get { return m_DeletedKeys; } }

		/// <summary>
		/// The rows are read anew from the component; p_ClearMarks shows the checked ones again.
		/// </summary>
		public Result Refresh(bool p_ClearMarks)
		{
			if (p_ClearMarks)
			{
				m_DeletedKeys.Clear();
			}
			return Result.Success;
		}
	}

	/// <summary>
	/// A table of the collection ComponentID, a column for each of DataMembers, a checkbox with
	/// each row's PrimaryKey; a click on a row raises Event with its key.
	/// </summary>
	public class Grid : Control, IValueControl, IPostBackEventHandler
	{
		private readonly GridState m_GridState = new GridState();
		private String m_ComponentID;
		private String m_DataMembers;
		private String m_Event;

		public String ComponentID { get { return m_ComponentID; } set { m_ComponentID = value; } }
		public String DataMembers { get { return m_DataMembers; } set { m_DataMembers = value; } }
		public String Event { get { return m_Event; } set { m_Event = value; } }

		public object PostValue()
		{
			String[] keys = Page.Request.Form.GetValues(UniqueID);
			if (keys != null)
			{
				m_GridState.DeletedKeys.AddRange(keys);
			}
			return m_GridState;
		}

		public void RaisePostBackEvent(String p_EventArgument)
		{
			Binding.Applet(this).RaiseEvent(m_Event, p_EventArgument);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			String[] members = m_DataMembers.Split(',');
			writer.Write("<table id=\"" + ClientID + "\" border=\"1\"><tr><th></th><th>" + String.Join("</th><th>", members) + "</th></tr>");
			IEnumerable rows = Binding.Component(this, m_ComponentID) as IEnumerable;
			foreach (object row in rows ?? new object[0])
			{
				String key = Binding.Shown(row, "PrimaryKey");
				if (m_GridState.DeletedKeys.Contains(key))
				{
					continue;
				}
				writer.Write("<tr onclick=\"" + HttpUtility.HtmlAttributeEncode(Page.ClientScript.GetPostBackEventReference(this, key)) +
					"\"><td><input type=\"checkbox\" name=\"" + UniqueID + "\" value=\"" + key + "\" onclick=\"event.stopPropagation()\"/></td>");
				foreach (String member in members)
				{
					writer.Write("<td>" + HttpUtility.HtmlEncode(Binding.Shown(row, member)) + "</td>");
				}
				writer.Write("</tr>");
			}
			writer.Write("</table>");
		}
	}
}

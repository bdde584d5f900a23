using System;
using System.Collections.Generic;

namespace Welririx.Core.Business
{
	/// <summary>
	/// The business components an applet works on, each under its id.
	/// </summary>
	public class ComponentList
	{
		private readonly Dictionary<String, object> m_Components = new Dictionary<String, object>();

		/// <summary>
		/// The component under p_ID, or null.
		/// </summary>
		public object GetByID(String p_ID)
		{
			object component;
			m_Components.TryGetValue(p_ID, out component);
			return component;
		}

		public Result Add(object p_Component, String p_ID)
		{
			m_Components[p_ID] = p_Component;
			return Result.Success;
		}

		public Result Remove(object p_Component, String p_ID)
		{
			m_Components.Remove(p_ID);
			return Result.Success;
		}
	}
}

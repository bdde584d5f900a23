/*
 * Runs the agency variable manager: a grid of variables plus a modal form for adding or updating
 * one, with deletes made from the grid. Every handler shares two components in CompList: the
 * single variable being edited, under m_AgencyVarCompId, and the loaded collection behind the
 * grid, under m_AgencyCollCompId. OnAddVariable and OnUpdateVariable put a fresh variable in
 * place, save CurrentPage and PageMode in state, then open the form. InitialLoad reads that state
 * to choose which value editor fills the form's container, and OnSaveVariableData reads PageMode
 * to choose create or modify. A successful save reloads the variable table and closes the modal,
 * passing the name RefreshCollection to CloseModalView.
 */
using System;
using Welririx.Core;
using Welririx.Core.AgencyVariables;
using Welririx.Core.Business;
using Welririx.Core.Configuration;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

using System.Collections.Generic;
namespace Welririx.Core.AgencyVariables
{
	/// <summary>
	/// Applet behind both the list page and the form page; it holds no fields of its own, only
	/// state values and CompList entries that persist between requests.
	/// </summary>
	public class AgencyVariablesApplet : ChildVisualApplet
	{
		#region Constants
		/// <summary>
		/// Fixed CompList IDs for the edited variable and the grid collection; each handler looks
		/// components up and replaces them by these IDs.
		/// </summary>
		private const String m_AgencyVarCompId = "AgencyVariables";
		private const String m_AgencyCollCompId = "AgencyVariablesCollection";
		/// <summary>
		/// Result code for every error result built in this class; the localized message key
		/// differs per handler.
		/// </summary>
		private const long m_ErrorAgencyVariables = 30107;
		/// <summary>
		/// Result code for the warning boxes raised on duplicate, existing or derived records.
		/// </summary>
		private const long m_MessageError = 24006;
		#endregion

		#region Enums
		// Represents the type of page being displayed
		private enum CurrentPage 
		{
			/// <summary>
			/// Saved under the CurrentPage state key; only AgencyVariableData makes InitialLoad
			/// swap in a value editor.
			/// </summary>
			AgencyVariableGrid = 0,
			AgencyVariableData = 1,
		}

		// Represents the mode of the AgencyVariables page
		private enum PageMode
		{
			/// <summary>
			/// Saved under the PageMode state key; Add selects the string editor and
			/// CreateAgencyVariable, Update selects the editor by the loaded type and
			/// ModifyAgencyVariable.
			/// </summary>
			Add = 0,
			Update = 1,
			Delete = 2
		}
		#endregion

		#region VisualApplet Overrides
		//***************************************************************************************************
		// 1) Expose the URL for the page that shows the Agency Variable list
		//***************************************************************************************************
		protected override String PageUrl
		{
			get
			{
				// List page that InitView loads; the form page is opened separately as a modal
				// window by the add and update handlers.
				return this.PagePath + "/AgencyVariablesApp.aspx";
			}
		}

		//***************************************************************************************************
		// 2) Allow running of code after the applet page is initialized
		//***************************************************************************************************
		protected override Result InitialLoad()
		{
			Result res = Result.Success;
			String errmsg;

			try
			{
				// If state data lost, take user to home page
				if (this.GetStateValue("CurrentPage") == null)
				{
					// State is gone, for example after a session loss, so an error result is
					// returned directly; this path does not go through the catch below.
					errmsg = "";
					ServerApplication.Strings.LoadLocalString(ref errmsg, this, "CurrentPageSessionState");
					return new Result(m_ErrorAgencyVariables, ResultSeverity.Error, errmsg);
				}
				else if ((CurrentPage) this.GetStateValue("CurrentPage") == CurrentPage.AgencyVariableData)
				{
					// The form page has this container, the list page does not, which is why it is
					// looked up only when CurrentPage is AgencyVariableData.
					UserControlContainer ucc = this.FindControl("uccType") as UserControlContainer;
					if (ucc != null)
					{
						// A new variable always starts with the string editor, matching the first
						// case used everywhere else.
						if ((PageMode) this.GetStateValue("PageMode") == (PageMode.Add))
						{
							this.SwapView(ucc.ClientID, this.PagePath + "/VariableString.ascx");
						}
						else
						{
							DropDownBox cbo = this.FindControl("cboType") as DropDownBox;

							IAgencyVariables objAgencyVariable = CompList.GetByID(m_AgencyVarCompId) as IAgencyVariables;
							if (objAgencyVariable != null)
							{
								// Maps the loaded type to its editor and to the same letter codes
								// that OnChangeType and OnSaveVariableData read from cboType; for
								// example Float gives VariableFloat.ascx and "F". A type outside
								// these four cases swaps nothing.
								switch (objAgencyVariable.Type)
								{
									case VariableType.String:
										this.SwapView(ucc.ClientID, this.PagePath + "/VariableString.ascx");
										cbo.DefaultValue = "S";
										break;
									case VariableType.Int:
										this.SwapView(ucc.ClientID, this.PagePath + "/VariableInteger.ascx");
										cbo.DefaultValue = "I";
										break;
									case VariableType.Float:
										this.SwapView(ucc.ClientID, this.PagePath + "/VariableFloat.ascx");
										cbo.DefaultValue = "F";
										break;
									case VariableType.DateTime:
										this.SwapView(ucc.ClientID, this.PagePath + "/VariableDate.ascx");
										cbo.DefaultValue = "D";
										break;
								}
							}

						}
					}
					else
					{
						// The exception thrown here is caught below, so the caller sees the
						// ProcessControlsAgencyVariable message wrapping this one.
						errmsg = "";
						ServerApplication.Strings.LoadLocalString(ref errmsg, this, "PageErrorAgencyVariable");
						throw new Exception(errmsg);
					}
				}

				// Base loading runs only when no error was raised above.
				return base.InitialLoad();
			}
			catch (Exception ex)
			{
				errmsg = "";
				ServerApplication.Strings.LoadLocalString(ref errmsg, this, "ProcessControlsAgencyVariable");
				res = new Result(m_ErrorAgencyVariables, ResultSeverity.Error, errmsg, ex);
			}
			return res;
		}

		//***************************************************************************************************
		// 3) Generate a default view to show the applet page
		//***************************************************************************************************
		public override Result InitView()
		{
			// always set current page to the Agency Variable grid
			this.SaveStateValue("CurrentPage", CurrentPage.AgencyVariableGrid);
			// Called for the default view, so state always points back to the grid.
			return this.SetViewPage(this.PageUrl);
		}

		//***************************************************************************************************
		// 4) Clean up custom state values stored via SaveStateValue
		//***************************************************************************************************
		protected override void CleanUpStateSettings()
		{
			// Removes both keys this class saves before the base cleanup runs.
			this.ClearStateValue("CurrentPage");			
			this.ClearStateValue("PageMode");
			base.CleanUpStateSettings();
		}

		//***************************************************************************************************
		// 5) Set default values to be used on first initialization of the Applet
		//***************************************************************************************************
		protected override Result SetDefaultValues()
		{
			Result res = Result.Success;

			try 
			{
				// Components are created only after base defaults succeed; a failed base result is
				// returned as is.
				res = base.SetDefaultValues();

				if (res.IsSuccess)
				{
					// AgencyVariable component
					if (CompList.GetByID(m_AgencyVarCompId) == null)
					{
						IAgencyVariables objAgencyVariable;

						// Created only when absent, so a variable already in CompList, for example
						// one being edited, is kept.
						objAgencyVariable = ServerApplication.NewComponent("Welririx.Core.AgencyVariables.AgencyVariables", null, this.CurrentUser) as
							IAgencyVariables;

						if (objAgencyVariable != null)
						{
							CompList.Add(objAgencyVariable, m_AgencyVarCompId);
						}
					}

					// AgencyVariableCollection component
					if (CompList.GetByID(m_AgencyCollCompId) == null)
					{
						IAgencyVariablesCollection objCollection;

						objCollection = ServerApplication.NewComponent("Welririx.Core.AgencyVariables.AgencyVariablesCollection", null, this.CurrentUser) as 
							IAgencyVariablesCollection;

						if (objCollection != null)
						{
							// The collection is added only if Load succeeds; a failed Load result
							// becomes the return value and nothing is stored, so a later call
							// tries again.
							res = objCollection.Load();
							if (res.IsSuccess)
							{
								CompList.Add(objCollection, m_AgencyCollCompId);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				String errmsg = "";
				ServerApplication.Strings.LoadLocalString(ref errmsg, this, "ViewAgencyVariable");
				res = new Result(m_ErrorAgencyVariables, ResultSeverity.Error, errmsg, ex);
			}
			return res;
		}
		#endregion

		#region Page_Level Events
		//***************************************************************************************************
		// Allow Updating AgencyVariable
		//***************************************************************************************************
		public Result OnUpdateVariable(int key)
		{
			Result res = Result.Success;
			try 
			{
				// Remove previous if exists
				IAgencyVariables objVariable = CompList.GetByID(m_AgencyVarCompId) as IAgencyVariables;
				if (objVariable != null)
				{
					CompList.Remove(objVariable, m_AgencyVarCompId);
				}

				// A fresh component replaces any earlier one, so no values from a previous edit
				// carry over.
				objVariable = ServerApplication.NewComponent("Welririx.Core.AgencyVariables.AgencyVariables", null, this.CurrentUser) as IAgencyVariables;
				if (objVariable != null)
				{
					objVariable.PrimaryKey = key;
					// A key that is not found, or a load that fails, opens no form.
					res = objVariable.LoadByKey();
					// Added before the result check, so CompList holds a variable under this ID
					// even when the load failed.
					CompList.Add(objVariable, m_AgencyVarCompId);
					// NoDataFound is tested on its own so a missing key counts as a failure even
					// if its result reports success.
					if ((!res.IsSuccess) || (res == Result.NoDataFound))
					{
						String errmsg = "";
						ServerApplication.Strings.LoadLocalString(ref errmsg, this, "LoadAgencyVariable");
						return new Result(m_ErrorAgencyVariables, ResultSeverity.Error, errmsg, res.Exception);
					}
				}
				// Set the mode to Update
				this.SaveStateValue("CurrentPage", CurrentPage.AgencyVariableData);
				// State is saved only after a good load; InitialLoad then picks the editor from
				// this variable's type.
				this.SaveStateValue("PageMode", PageMode.Update);

				// Open the AgencyVariable Window
				String strTitle = "";
				ServerApplication.Strings.LoadLocalString(ref strTitle, this, "UpdateAgencyVariable");
				// Form window is 550 by 380 here and 560 by 380 for add.
				res = OpenModalWindow(this.PagePath + "/AgencyVariableForm.aspx", 550, 380, strTitle);
			}
			catch (System.Exception ex)
			{
				string strMessage = "";
				ServerApplication.Strings.LoadLocalString(ref strMessage, this, "LoadAgencyVariable");
				res = new Result(m_ErrorAgencyVariables, ResultSeverity.Error, strMessage, ex);
			}
			return res;
		}

		//***************************************************************************************************
		// Allow Deleting Agency Component Record via a Grid
		//***************************************************************************************************
		public Result OnDeleteVariable()
		{
			Result res = Result.Success;

			try
			{
				// Carries the keys the user marked for deletion in the grid.
				GridState objGridState = VContext.ControlValues["gridVariables"] as GridState;
				IAgencyVariablesCollection objVariableCollection = null;
				if (CompList.GetByID(m_AgencyCollCompId) != null)
				{
					objVariableCollection = CompList.GetByID(m_AgencyCollCompId) as IAgencyVariablesCollection;
				}

				// Delete runs only when an edited-variable component exists; it is taken out of
				// CompList and reused as a scratch object for each key.
				IAgencyVariables objVariable = CompList.GetByID(m_AgencyVarCompId) as IAgencyVariables;
				if (objVariable != null)
				{
					CompList.Remove(objVariable, m_AgencyVarCompId);
					Result resFailed = Result.Success;

					// Go to each of the keys that was deleted and load the the IAgencyVariable class with the its key
					foreach (object key in objGridState.DeletedKeys)
					{
						// Clear resets the scratch object before each key so values from the
						// previous key do not remain.
						objVariable.Clear();
						// Keys arrive as objects and are parsed as Int32; this parse is outside
						// the inner try, so an exception here goes to the outer catch and the
						// remaining keys are not tried.
						int deletedKey = Int32.Parse(key.ToString());
						objVariable.PrimaryKey = deletedKey;
						res = objVariable.LoadByKey();

						// Only a NoDataFound load skips the key; any other result still attempts
						// the remove.
						if (res != Result.NoDataFound)
						{
							try
							{
								// Call AgencyVariable Delete Function
								res = objVariable.RemoveAgencyVariable();
								if (res.IsSuccess)
								{
									// Reload the VarTable
									ServerApplication.LoadAgencyVarTable(VContext.CurrentUser);

									// Find if the key is in the Collection. If our primary is not found, then that
									// record may have been removed 
									if (objVariableCollection != null)
									{
										// Drops the matching item from the in-memory collection so
										// the grid loses the row without a full reload; break
										// leaves the foreach right after Remove, so enumeration
										// does not go on over the changed collection.
										foreach (IAgencyVariables item in objVariableCollection)
										{
											if ((int)item.PrimaryKey == deletedKey)
											{
												objVariableCollection.Remove(item);
												break;
											}
										}
									}

								}
								else
								{
									// A record with derived records is reported as a warning box
									// and its code is replaced by success.
									if (res.Code == Codes.C3493998)
                                    {
                                        //"Cannot delete Value with derived records. "
                                        res = Result.Success;
                                        string error = "";
                                        ServerApplication.Strings.LoadLocalString(ref error, this, "HASDERIVEDRecord");
                                        this.OpenErrorBox(new Result(m_MessageError, ResultSeverity.Warning, error));
                                    }

									// Refresh the Grid
									res += objGridState.Refresh(true);
									// Results of keys that were not deleted are gathered here and
									// added to the final result after the loop.
									resFailed += res;
								}
							}
							catch (System.Exception ex)
							{
								String errmsg = "";
								ServerApplication.Strings.LoadLocalString(ref errmsg, this, "DeleteRecordAgencyVariable");
								// A failure inside the loop stops it; later keys are not tried.
								res = new Result(m_ErrorAgencyVariables, ResultSeverity.Error, errmsg, ex);
								break;
							}
						}
					}
					// Final result is the last key's result combined with the gathered failures.
					res += resFailed;
					// Recreate the AgencyVariable component
					objVariable = ServerApplication.NewComponent("Welririx.Core.AgencyVariables.AgencyVariables", null, this.CurrentUser) as IAgencyVariables;
					if (objVariable != null)
					{
						CompList.Add(objVariable, m_AgencyVarCompId);
					}
				}
			}
			catch (System.Exception ex)
			{
				String errmsg = "";
				ServerApplication.Strings.LoadLocalString(ref errmsg, this, "DeleteRecordAgencyVariable");
				res = new Result(m_ErrorAgencyVariables, ResultSeverity.Error, errmsg, ex);
			}
			return res;
		}

		//***************************************************************************************************
		// Allow Add Agency Component Record
		//***************************************************************************************************
		public Result OnAddVariable()
		{
			Result res = Result.Success;

			try
			{
				IAgencyVariables objVariable = CompList.GetByID(m_AgencyVarCompId) as IAgencyVariables;
				if (objVariable != null)
				{
					CompList.Remove(objVariable, m_AgencyVarCompId);
				}

				// The fresh, empty component is what the form edits and what OnSaveVariableData
				// later creates.
				objVariable = ServerApplication.NewComponent("Welririx.Core.AgencyVariables.AgencyVariables", null, this.CurrentUser) as IAgencyVariables;
				if (objVariable != null)
				{
					CompList.Add(objVariable, m_AgencyVarCompId);
				}
				// set the current page state so that the dispatcher knows which mode
				// to use in retrieving and saving application data
				this.SaveStateValue("CurrentPage", CurrentPage.AgencyVariableData);
				this.SaveStateValue("PageMode", PageMode.Add);

				// Open to AgencyVariable Window
				String strTitle = "";
				ServerApplication.Strings.LoadLocalString(ref strTitle, this, "AddAgencyVariable");
				// Same form page as update, only the width and title differ.
				res = OpenModalWindow(this.PagePath + "/AgencyVariableForm.aspx", 560, 380, strTitle);
			}
			catch (System.Exception ex)
			{
				String errmsg = "";
				ServerApplication.Strings.LoadLocalString(ref errmsg, this, "ErrorAddingVariableRecord");
				res = new Result(m_ErrorAgencyVariables, ResultSeverity.Error, errmsg, ex);
			}
			return res;
		}

		//***************************************************************************************************
		// Allow Change Content of Agency Variable based on the Data Type
		//***************************************************************************************************
		public Result OnChangeType()
		{
			Result res = Result.Success;

			String value;

			try 
			{
				// If the drop-down sent no value, the editor is left unchanged.
				if (VContext.ControlValues.ContainsKey("cboType"))
				{
					value = VContext.ControlValues["cboType"].ToString();
					// Letters match those in InitialLoad and OnSaveVariableData; an unknown letter
					// swaps nothing.
					switch (value)
					{
						case "S":
							// String Value
							this.SwapView("uccType", this.PagePath + "/VariableString.ascx");
							break;
						case "I":
							// Int Value
							this.SwapView("uccType", this.PagePath + "/VariableInteger.ascx");
							break;
						case "F":
							// Float Value
							this.SwapView("uccType", this.PagePath + "/VariableFloat.ascx");
							break;
						case "D":
							// DateTime Value
							this.SwapView("uccType", this.PagePath + "/VariableDate.ascx");
							break;
					}
				}
			}
			catch (Exception ex)
			{
				String errmsg = "";
				ServerApplication.Strings.LoadLocalString(ref errmsg, this, "ProcessDropDownBox");
				res = new Result(m_ErrorAgencyVariables, ResultSeverity.Error, errmsg, ex);
			}
			// Set after the try and catch, so it applies whether or not the swap failed.
			this.PerformToWindow = true;
			return res;
		}

		//***************************************************************************************************
		// Allow Saving the data on Add or Update Agency Variable
		//***************************************************************************************************
		public Result OnSaveVariableData()
		{
			Result res;

			String strErrMsg = "";
			bool blnDataExist = false;

			res = Result.Success;

			try 
			{
				// Probe object used only to test the entered name; it is never saved.
				IAgencyVariables objVariable = ServerApplication.NewComponent("Welririx.Core.AgencyVariables.AgencyVariables", null, this.CurrentUser) as IAgencyVariables;
				if (objVariable != null)
				{
					PageMode mode = (PageMode)this.GetStateValue("PageMode");
					// The edited variable that OnAddVariable or OnUpdateVariable put in CompList;
					// this is the one created or modified.
					IAgencyVariables objNewVariable = CompList.GetByID(m_AgencyVarCompId) as IAgencyVariables;

					String strName = VContext.ControlValues["ebName"].ToString();

					objVariable.Name = strName;
					
					// Load by ID and did not return an exception
					res += objVariable.LoadByID();

					if ((res.IsSuccess) && (res != Result.NoDataFound))
					{
						// If we are adding a new record and primary key still exist then we need to notify 
						// the client that primary key must be unique. We also need to do the same in update
						// mode if the name belongs to another record.
						if (mode == PageMode.Add)
						{
							ServerApplication.Strings.LoadLocalString(ref strErrMsg, this, "RecordExists");
							this.OpenErrorBox(new Result(m_MessageError, ResultSeverity.Warning, strErrMsg));
							blnDataExist = true;
						}
						else
						{
							// In update mode the name conflicts only if it belongs to another
							// record; for example editing key 7 and typing the name of key 9 loads
							// key 9, 9 differs from 7, and the warning is shown, while keeping key
							// 7's own name loads key 7 and passes.
							if (objVariable.VariableKey != objNewVariable.VariableKey)
							{
								ServerApplication.Strings.LoadLocalString(ref strErrMsg, this, "RecordExists");
								this.OpenErrorBox(new Result(m_MessageError, ResultSeverity.Warning, strErrMsg));
								blnDataExist = true;
							}
						}
					}

					// Save the variable in Add or Update mode
					if (!blnDataExist)
					{
						// Type is taken from the drop-down letter just before saving, so a change
						// made through OnChangeType is saved.
						string value = VContext.ControlValues["cboType"].ToString();
						switch (value)
						{
							case "S":
								// String Value
								objNewVariable.Type = VariableType.String;
								break;
							case "I":
								// Int Value
								objNewVariable.Type = VariableType.Int;
								break;
							case "F":
								// Float Value
								objNewVariable.Type = VariableType.Float;
								break;
							case "D":
								// DateTime Value
								objNewVariable.Type = VariableType.DateTime;
								break;
						}

						if (mode == PageMode.Add)
						{
							// Only the value field of the chosen type is kept before the record is
							// created.
							ClearAgencyVariableValue(objNewVariable);
														
							res = objNewVariable.CreateAgencyVariable();
						}
						else
						{
							// If there's no Changes found on Records then Do not update the records
							bool blnDataChanged = true;
							
							// Compares the record found by name with the edited values; this runs
							// before the clear below, so fields the clear will reset still count
							// here.
							if ((objVariable.Name == objNewVariable.Name) &&
								(objVariable.ValueAsFloat == objNewVariable.ValueAsFloat) &&
								(objVariable.ValueAsInt == objNewVariable.ValueAsInt) &&
								(objVariable.ValueAsString == objNewVariable.ValueAsString) &&
								(objVariable.ValueAsDateTime == objNewVariable.ValueAsDateTime))
							{
								blnDataChanged = false;
							}

                            ClearAgencyVariableValue(objNewVariable);

							// The flag lets the modify call skip writing when nothing changed.
							res = objNewVariable.ModifyAgencyVariable(blnDataChanged);
						}

						if (res.IsSuccess)
						{
							// Reload the VarTable
							ServerApplication.LoadAgencyVarTable(VContext.CurrentUser);

							// refresh the collection on the calling client form
							res = CloseModalView("RefreshCollection", new object[] {});
						}
						else
						{
							// Duplicate-key and derived-record codes become warning boxes with a
							// success result, so the user can correct the form without an error.
							if (res.Code == Codes.C3493999)
							{
								// Primary key violation occurred, so raise user error
								res = Result.Success;
								ServerApplication.Strings.LoadLocalString(ref strErrMsg, this, "DUPLICATEERecord");
								this.OpenErrorBox(new Result(m_MessageError, ResultSeverity.Warning, strErrMsg));
							}
                            else if (res.Code == Codes.C3493998)
                            {
                                res = Result.Success;
                                ServerApplication.Strings.LoadLocalString(ref strErrMsg, this, "HASDERIVEDRecord");
                                this.OpenErrorBox(new Result(m_MessageError, ResultSeverity.Warning, strErrMsg));
                            }
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				// When blnDataExist is set no save happens and the result stays the one from the
				// name lookup, leaving the form open with its warning.
				ServerApplication.Strings.LoadLocalString(ref strErrMsg, this, "AddRecord");
				res = new Result(m_ErrorAgencyVariables, ResultSeverity.Error, strErrMsg, ex);
			}
			return res;
		}

		//***************************************************************************************************
		// Close Modal Window
		//***************************************************************************************************
		public Result OnCloseVariableData()
		{
			// we know that no changes have been made. 
			return CloseModalView(false, new object[] {});
		}

		//***************************************************************************************************
		// Refresh the Collection by reloading the collection
		//***************************************************************************************************
		public Result RefreshCollection()
		{
			Result res = Result.Success;

			String strErrMsg = "";
			try 
			{
				// Only an existing collection is replaced; if none is stored, nothing is loaded
				// and the grid is not refreshed.
				if (CompList.GetByID(m_AgencyCollCompId) != null)
				{
					// Remove the variables collection and reload it
					IAgencyVariablesCollection objCollection = CompList.GetByID(m_AgencyCollCompId) as IAgencyVariablesCollection;
					if (objCollection != null)
					{
						CompList.Remove(objCollection, m_AgencyCollCompId);
						objCollection = ServerApplication.NewComponent("Welririx.Core.AgencyVariables.AgencyVariablesCollection", null, this.CurrentUser) as IAgencyVariablesCollection;
						// The Load result is not checked; the new collection is stored whatever it
						// returns.
						objCollection.Load();
						CompList.Add(objCollection, m_AgencyCollCompId);

						// Refresh the grid
						GridState objGridState = this.GetControlValueContaining("gridVariables") as GridState;
						if (objGridState != null)
						{
							res += objGridState.Refresh(true);
						}
					}
				}
			}
			catch (Exception ex)
			{
				ServerApplication.Strings.LoadLocalString(ref strErrMsg, this, "RefreshRecord");
				res = new Result(m_ErrorAgencyVariables, ResultSeverity.Error, strErrMsg, ex);
			}
			return res;
		}
		#endregion

		#region Private Functions
		/// <summary>
		/// Keeps only the value field matching the variable's type and sets the other three to
		/// their NullDefault values; for example an Int variable keeps ValueAsInt and loses its
		/// date, float and string. The switch works on the enum name as text, so a type outside
		/// these four names resets nothing.
		/// </summary>
		private void ClearAgencyVariableValue(IAgencyVariables p_objAgencyVariables)
		{
			String strType = p_objAgencyVariables.Type.ToString();
			switch (strType)
			{
				case "String":
                    p_objAgencyVariables.ValueAsDateTime = NullDefault.DateTimeDefault;
                    p_objAgencyVariables.ValueAsFloat = NullDefault.DoubleDefault;
                    p_objAgencyVariables.ValueAsInt = NullDefault.IntDefault;
					break;
				case "Int":
				    p_objAgencyVariables.ValueAsDateTime = NullDefault.DateTimeDefault;
                    p_objAgencyVariables.ValueAsFloat = NullDefault.DoubleDefault;
                    p_objAgencyVariables.ValueAsString = NullDefault.StringDefault;
					break;
				case "Float":
                    p_objAgencyVariables.ValueAsDateTime = NullDefault.DateTimeDefault;
                    p_objAgencyVariables.ValueAsInt = NullDefault.IntDefault;
                    p_objAgencyVariables.ValueAsString = NullDefault.StringDefault;
					break;
				case "DateTime":
                    p_objAgencyVariables.ValueAsFloat = NullDefault.DoubleDefault;
                    p_objAgencyVariables.ValueAsInt = NullDefault.IntDefault;
                    p_objAgencyVariables.ValueAsString = NullDefault.StringDefault;
					break;
			}
		}
		#endregion
	}
}

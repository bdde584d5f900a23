/*
 * Drives the Custom Variables Manager over HTTP the way a browser would. Each Browser keeps its
 * own cookies, so it holds one server session and the applet state stored in it. Post resends a
 * page's own hidden fields, text fields and selects along with the fields a test sets. Callback
 * replays the pop-up's script on the main page. The tests then read the grid's rows and keys with
 * regexes, and they compare SQLite's change counter before and after a save to show that nothing
 * was written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

namespace Welririx.Tests
{
	/// <summary>
	/// The jobs of the Custom Variables Manager, driven over HTTP as a browser does, against the
	/// site that "bash site.sh test" serves on a fresh database.
	/// </summary>
	public class JobTests
	{
		const String App = "AgencyVariablesApp.aspx", Form = "AgencyVariableForm.aspx";

		/// <summary>
		/// One browser session: it posts a page's own fields back, with some set anew.
		/// </summary>
		class Browser
		{
			/// <summary>
			/// The cookie container keeps the session cookie, so requests from one Browser share a
			/// session and its applet, while a new Browser starts a fresh session; SITE_URL
			/// overrides the default address.
			/// </summary>
			readonly HttpClient m_Client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
				{ BaseAddress = new Uri(Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080/") };

			public String Get(String p_Path)
			{
				return m_Client.GetStringAsync(p_Path).Result;
			}

			/// <summary>
			/// p_Fields holds alternating names and values, for example "button1", "Add"; these
			/// come first and win over any scraped field with the same name.
			/// </summary>
			public String Post(String p_Path, String p_Page, params String[] p_Fields)
			{
				List<KeyValuePair<String, String>> fields = new List<KeyValuePair<String, String>>();
				for (int i = 0; i < p_Fields.Length; i += 2)
				{
					fields.Add(new KeyValuePair<String, String>(p_Fields[i], p_Fields[i + 1]));
				}
				// Only hidden inputs, text inputs and whole select elements are carried over, so a
				// grid checkbox is sent only when a test names it explicitly.
				foreach (Match m in Regex.Matches(p_Page, "<input type=\"(?:hidden|text)\"[^>]*|<select .*?</select>", RegexOptions.Singleline))
				{
					String name = Regex.Match(m.Value, " name=\"([^\"]*)\"").Groups[1].Value;
					// For an input this takes its first value attribute; for a select it takes the
					// value after selected="selected", or the first option's value when nothing is
					// selected.
					Match value = Regex.Match(m.Value, "(?:<input|selected=\"selected\"|^(?!.*selected=)).*? value=\"([^\"]*)\"", RegexOptions.Singleline);
					if (!fields.Any(f => f.Key == name))
					{
						fields.Add(new KeyValuePair<String, String>(name, WebUtility.HtmlDecode(value.Groups[1].Value)));
					}
				}
				return m_Client.PostAsync(p_Path, new FormUrlEncodedContent(fields)).Result.Content.ReadAsStringAsync().Result;
			}

			/// <summary>
			/// Runs the script that the pop-up's response sends to the main page: its postback.
			/// </summary>
			public String Callback(String p_Main, String p_PopUp)
			{
				// The method name may be empty, as it is after Close; posting __EVENTTARGET
				// "__Page" lets Page.RaisePostBackEvent pass the name on to the applet, and an
				// empty name raises nothing.
				String method = Regex.Match(p_PopUp, @"parent\.__doPostBack\('__Page','(\w*)'\)").Groups[1].Value;
				return Post(App, p_Main, "__EVENTTARGET", "__Page", "__EVENTARGUMENT", method);
			}
		}

		static String Rows(String p_Main)
		{
			// The grid writes its table with no line breaks, so "." can cover it without
			// Singleline.
			return Regex.Match(p_Main, "<table id=\"gridVariables\".*?</table>").Value;
		}

		static String Key(String p_Main, String p_Name)
		{
			// This matches the row's checkbox value followed by its first cell. For example,
			// value="12" onclick="event.stopPropagation()"/></td><td>listed< gives "12".
			return Regex.Match(p_Main, "value=\"(\\d+)\"[^<]*</td><td>" + p_Name + "<").Groups[1].Value;
		}

		/// <summary>
		/// Add, the type (S, I, F, D), the name and value, Save; the main page after the callback.
		/// </summary>
		static String Add(Browser p_Browser, String p_Main, String p_Name, String p_Type, String p_Value, out String p_PopUp)
		{
			// The replies to Add and to the type change are not kept: the applet in the session
			// carries their effect, and only the Save reply's callback script is needed.
			p_Browser.Post(App, p_Main, "button1", "Add");
			String form = p_Browser.Post(Form, p_Browser.Get(Form), "cboType", p_Type, "__EVENTTARGET", "cboType");
			// A Float variable is edited in view$EditBox2; every other type is edited in
			// view$EditBox1.
			p_PopUp = p_Browser.Post(Form, form, "ebName", p_Name, p_Type == "F" ? "view$EditBox2" : "view$EditBox1", p_Value, "btnSave", "Save");
			return p_Browser.Callback(p_Main, p_PopUp);
		}

		static String Add(Browser p_Browser, String p_Main, String p_Name, String p_Type, String p_Value)
		{
			String popUp;
			return Add(p_Browser, p_Main, p_Name, p_Type, p_Value, out popUp);
		}

		/// <summary>
		/// SQLite's file change counter: it moves with every write.
		/// </summary>
		static int Writes()
		{
			// The path climbs from the test's output folder to the site's database file.
			using (FileStream file = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../src/App_Data/Welririx.db")))
			{
				byte[] header = new byte[28];
				file.Read(header, 0, 28);
				// Bytes 24 to 27 of the SQLite header hold the change counter, big-endian; bytes
				// 00 00 01 02 give 258.
				return (header[24] << 24) | (header[25] << 16) | (header[26] << 8) | header[27];
			}
		}

		[Fact]
		public void OpenManagerListsTheStoredVariables()
		{
			Browser writer = new Browser();
			// One session writes the variable, and a fresh session reads the page, so the listing
			// must come from storage rather than from the writer's session.
			Add(writer, writer.Get(""), "listed", "I", "7");
			String main = new Browser().Get("");
			Assert.Contains("<title>Custom Variables Manager</title>", main);
			// The columns after name and type hold the String, Int, Float and DateTime values; a
			// value left at its NullDefault shows as an empty cell.
			Assert.Contains("<td>listed</td><td>Int</td><td></td><td>7</td>", Rows(main));
		}

		[Fact]
		public void AddOpensTheFormWithTheTextEditorAndSaveRefreshesTheGrid()
		{
			Browser browser = new Browser();
			String main = browser.Get("");
			String modal = browser.Post(App, main, "button1", "Add");
			Assert.Matches("<b>Add Variable</b><iframe src=\"/AgencyVariableForm.aspx\" width=\"560\" height=\"380\"", modal);
			String form = browser.Get(Form);
			Assert.Contains("name=\"view$EditBox1\"", form);
			String popUp = browser.Post(Form, form, "ebName", "added", "view$EditBox1", "hello", "btnSave", "Save");
			Assert.Contains("parent.__doPostBack('__Page','RefreshCollection')", popUp);
			main = browser.Callback(main, popUp);
			Assert.DoesNotContain("iframe", main);
			Assert.Contains("<td>added</td><td>String</td><td>hello</td><td></td><td></td><td></td>", Rows(main));
		}

		[Fact]
		public void ChangeTypeSwapsTheEditorAndSaveKeepsOnlyThatTypesValue()
		{
			Browser browser = new Browser();
			String main = browser.Get("");
			browser.Post(App, main, "button1", "Add");
			// Naming cboType as __EVENTTARGET fires the drop-down's change event, which swaps the
			// editor; the name and text typed before it are posted along with it.
			String form = browser.Post(Form, browser.Get(Form), "ebName", "swapped", "view$EditBox1", "text", "cboType", "F", "__EVENTTARGET", "cboType");
			Assert.Contains("name=\"view$EditBox2\"", form);
			String popUp = browser.Post(Form, form, "view$EditBox2", "2.5", "btnSave", "Save");
			Assert.Contains("<td>swapped</td><td>Float</td><td></td><td></td><td>2.5</td><td></td>", Rows(browser.Callback(main, popUp)));
		}

		[Fact]
		public void UpdateShowsTheVariableAndSavesItAndAnUnchangedSaveWritesNothing()
		{
			Browser browser = new Browser();
			String main = Add(browser, browser.Get(""), "dated", "D", "2026-12-13 10:30");
			String modal = browser.Post(App, main, "__EVENTTARGET", "gridVariables", "__EVENTARGUMENT", Key(main, "dated"));
			Assert.Contains("<b>Update Variable</b>", modal);
			String form = browser.Get(Form);
			Assert.Contains("value=\"dated\" name=\"ebName\"", form);
			Assert.Contains("<option selected=\"selected\" value=\"D\">", form);
			// The stored date comes back in invariant-culture format.
			Assert.Contains("value=\"12/13/2026 10:30:00\" name=\"view$EditBox1\"", form);

			int writes = Writes();
			// Saving the form as loaded must leave the counter unchanged.
			Assert.Contains("RefreshCollection", browser.Post(Form, form, "btnSave", "Save"));
			Assert.Equal(writes, Writes());

			// This resends the earlier form, so only the date differs from what is stored.
			String popUp = browser.Post(Form, form, "view$EditBox1", "2027-01-02", "btnSave", "Save");
			main = browser.Callback(modal, popUp);
			Assert.Contains("<td>dated</td><td>DateTime</td><td></td><td></td><td></td><td>01/02/2027 00:00:00</td>", Rows(main));

			// A row that another session deleted opens no form.
			Browser other = new Browser();
			String otherMain = other.Get("");
			// The checkbox value goes under the grid's UniqueID, and Delete removes that row in
			// the other session.
			other.Post(App, otherMain, "gridVariables", Key(otherMain, "dated"), "button2", "Delete");
			// This session's page still shows the deleted row's key.
			modal = browser.Post(App, main, "__EVENTTARGET", "gridVariables", "__EVENTARGUMENT", Key(main, "dated"));
			Assert.Contains("alert('The variable could not be loaded.')", modal);
			Assert.DoesNotContain("iframe", modal);
		}

		[Fact]
		public void DuplicateNameOnAddOrUpdateWarnsAndSavesNothing()
		{
			Browser browser = new Browser();
			String main = Add(browser, browser.Get(""), "first", "S", "one");
			main = Add(browser, main, "second", "S", "two");
			String popUp;
			main = Add(browser, main, "first", "S", "three", out popUp);
			Assert.Contains("parent.alert('A variable with this name already exists.')", popUp);

			browser.Post(App, main, "__EVENTTARGET", "gridVariables", "__EVENTARGUMENT", Key(main, "second"));
			popUp = browser.Post(Form, browser.Get(Form), "ebName", "first", "btnSave", "Save");
			Assert.Contains("parent.alert('A variable with this name already exists.')", popUp);
			Assert.DoesNotContain("RefreshCollection", popUp);

			String rows = Rows(new Browser().Get(""));
			Assert.Contains("<td>first</td><td>String</td><td>one</td>", rows);
			Assert.Contains("<td>second</td><td>String</td><td>two</td>", rows);
			Assert.DoesNotContain("three", rows);
		}

		[Fact]
		public void DeleteRemovesTheCheckedRows()
		{
			Browser browser = new Browser();
			String main = Add(browser, browser.Get(""), "gone1", "S", "a");
			main = Add(browser, main, "gone2", "I", "2");
			main = Add(browser, main, "kept", "I", "3");
			// Two values under the same name both arrive through Form.GetValues, so both rows are
			// checked at once.
			main = browser.Post(App, main, "gridVariables", Key(main, "gone1"), "gridVariables", Key(main, "gone2"), "button2", "Delete");
			foreach (String rows in new[] { Rows(main), Rows(new Browser().Get("")) })
			{
				Assert.DoesNotContain("gone", rows);
				Assert.Contains("kept", rows);
			}
		}

		[Fact]
		public void DeleteOfARowAlreadyGoneIsSkippedWithoutAnError()
		{
			Browser first = new Browser(), second = new Browser();
			String main = Add(first, first.Get(""), "twice", "S", "x");
			String other = second.Get("");
			second.Post(App, other, "gridVariables", Key(other, "twice"), "button2", "Delete");
			// The first session still sees the row that the second session has already deleted.
			main = first.Post(App, main, "gridVariables", Key(main, "twice"), "button2", "Delete");
			Assert.DoesNotContain("alert", main);
			Assert.DoesNotContain("twice", Rows(main));
		}

		[Fact]
		public void CloseShutsTheFormAndSavesNothing()
		{
			Browser browser = new Browser();
			String main = browser.Get("");
			browser.Post(App, main, "button1", "Add");
			String popUp = browser.Post(Form, browser.Get(Form), "ebName", "closed", "view$EditBox1", "x", "btnClose", "Close");
			Assert.Contains("parent.__doPostBack('__Page','')", popUp);
			Assert.DoesNotContain("iframe", browser.Callback(main, popUp));
			Assert.DoesNotContain("closed", Rows(new Browser().Get("")));
		}

		[Fact]
		public void FormOpenedWithNoAppletStateShowsTheSessionStateError()
		{
			// A fresh session has no applet, so the form page reports that the state was lost.
			Assert.Contains("alert('The page state was lost. Open the Custom Variables Manager again.')", new Browser().Get(Form));
		}
	}
}

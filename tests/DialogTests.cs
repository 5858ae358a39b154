/*
 * Drives the customs dialogs through their own modal loops and checks both the controls and the
 * database rows behind them. Each test starts from fresh databases built by the DbTest setup.
 * Steps inside a dialog run from timers queued by Ui.Modal or Ui.Later. When a button opens a
 * second modal dialog, the steps for that dialog are queued with Ui.Later before the click,
 * because the click does not return until that dialog closes. Message box captions collect in
 * Ui.Messages, which Modal clears each time it starts.
 */
using System;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;

namespace telberix.Customs.Tests
{
	public class DialogTests : DbTest
	{
		/// <summary>
		/// Raises the KeyPress handling of a text box directly and returns the event args, so a
		/// test can read Handled to see whether the dialog rejected the key.
		/// </summary>
		private static KeyPressEventArgs Press(TextBox box, char key)
		{
			KeyPressEventArgs args = new KeyPressEventArgs(key);
			// OnKeyPress is protected, so it is reached through reflection; Invoke still
			// dispatches virtually, so the TextBox override and the attached handlers run.
			typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { args });
			return args;
		}

		[Test]
		public void ThePortPrefixIsInsertedThenUpdatedAndShownOnLoad()
		{
			DlgPortHeadEdit dialog = new DlgPortHeadEdit();
			Ui.Modal(() => dialog.ShowDialog(), () =>
			{
				TextBox box = Ui.Find<TextBox>(dialog, "tbPortHead");
				Assert.AreEqual("", box.Text);
				box.Text = "5";
				Ui.Click(dialog, "btOK");
				// The one-digit prefix "5" is refused, and no row is written.
				Assert.AreEqual(0L, Scalar(Module60, "select count(*) from PORT_HEAD"));
				box.Text = "22";
				Ui.Click(dialog, "btOK");
				box.Text = "51";
				Ui.Click(dialog, "btOK");
				// After two accepted saves, "22" and "51", there is exactly one row, so the second
				// save replaced the first rather than adding to it.
				Assert.AreEqual(1L, Scalar(Module60, "select count(*) from PORT_HEAD"));
				Assert.AreEqual("51", Scalar(Module60, "select port_head from PORT_HEAD"));
				// A letter comes back handled, which means the box swallows it.
				Assert.IsTrue(Press(box, 'a').Handled);
				// Every one of these presses must come back unhandled for the assertion to hold.
				Assert.IsFalse(Press(box, '7').Handled || Press(box, '\b').Handled || Press(box, '.').Handled);
				// Enter is handled and moves focus to the OK button.
				Assert.IsTrue(Press(box, '\r').Handled);
				Assert.AreSame(Ui.Find<Button>(dialog, "btOK"), dialog.ActiveControl);
				Ui.Click(dialog, "btCancel");
			});
			// Three captions appear, one for each OK click, including the refused "5".
			CollectionAssert.AreEqual(new[] { "提示", "提示", "提示" }, Ui.Messages);
			// A new dialog must load the stored prefix into its box.
			DlgPortHeadEdit again = new DlgPortHeadEdit();
			Ui.Modal(() => again.ShowDialog(), () =>
			{
				Assert.AreEqual("51", Ui.Find<TextBox>(again, "tbPortHead").Text);
				again.Close();
			});
		}

		[Test]
		public void AFailedSaveIsNeitherReportedNorRecorded()
		{
			DlgPortHeadEdit dialog = new DlgPortHeadEdit();
			Ui.Modal(() => dialog.ShowDialog(), () =>
			{
				// With the table gone, the save throws out of the click.
				Sql(Module60, "DROP TABLE PORT_HEAD");
				Ui.Find<TextBox>(dialog, "tbPortHead").Text = "51";
				Assert.Catch(() => Ui.Click(dialog, "btOK"));
				Sql(Module60, "CREATE TABLE PORT_HEAD (port_head TEXT)");
				Ui.Click(dialog, "btOK");
				Assert.AreEqual("51", Scalar(Module60, "select port_head from PORT_HEAD"));
				dialog.Close();
			});
			// The failed save adds no caption; only the later successful save does.
			CollectionAssert.AreEqual(new[] { "提示" }, Ui.Messages);
		}

		[Test]
		public void TheNoticeDetailClosesFromItsButton()
		{
			DlgNewsDetail dialog = new DlgNewsDetail();
			Ui.Modal(() => dialog.ShowDialog(), () =>
			{
				Assert.AreEqual("公告内容", dialog.Text);
				Ui.Click(dialog, "btnExit");
			});
			// The dialog was closed by its button, not by the failure path, because that path
			// would have rethrown after ShowDialog returned.
			Assert.IsFalse(dialog.Visible);
		}

		[Test]
		public void TheCompanyRegisterAddsFindsEditsAndDeletes()
		{
			DlgCompanyMgr manager = new DlgCompanyMgr();
			Ui.Modal(() => manager.ShowDialog(), () =>
			{
				DataGrid grid = Ui.Find<DataGrid>(manager, "dgCompany");
				TextBox name = Ui.Find<TextBox>(manager, "tbFull_CO");
				// The grid is bound to a DataView, whose table columns carry the display names
				// checked below.
				DataColumnCollection columns = ((DataView)grid.DataSource).Table.Columns;
				Assert.AreEqual("海关编号|企业名称|税务登记号|企业所在地区|企业性质|企业类别", string.Join("|", new[] {
					columns[0].ColumnName, columns[1].ColumnName, columns[2].ColumnName,
					columns[3].ColumnName, columns[4].ColumnName, columns[5].ColumnName }));
				// Queued before btAdd because that click blocks while DlgCompanyEdit runs its own
				// loop, and this timer fires inside that loop.
				Ui.Later(() =>
				{
					DlgCompanyEdit edit = Ui.Open<DlgCompanyEdit>();
					edit.tbTRADE_CO.Text = "31019";
					Ui.Click(edit, "btOK");
					// A five-digit trade code is refused, and the edit dialog stays open.
					Assert.IsTrue(edit.Visible);
					edit.tbTRADE_CO.Text = "3101930002";
					edit.tbFULL_CO.Text = "上海测试有限公司";
					edit.tbTAXYRGNO.Text = "310000000000002";
					Ui.Click(edit, "btOK");
				});
				Ui.Click(manager, "btAdd");
				CollectionAssert.AreEqual(new[] { "提示" }, Ui.Messages);
				Assert.AreEqual(2L, Scalar(Company, "select count(*) from company"));
				// The expected district "31019" and owner "3" are the first five characters and
				// the sixth character of 3101930002.
				Assert.AreEqual("31019|3", Scalar(Company, "select DISTRICT_C || '|' || CO_OWNER from company where TRADE_CO='3101930002'"));

				name.Text = "上海";
				Ui.Click(manager, "btSelect");
				Assert.AreEqual(1, ((DataView)grid.DataSource).Count);
				// The current row is the one that btEdit and btDelete act on.
				grid.CurrentRowIndex = 0;
				Ui.Later(() =>
				{
					DlgCompanyEdit edit = Ui.Open<DlgCompanyEdit>();
					Assert.AreEqual("3101930002", edit.tbTRADE_CO.Text);
					edit.tbFULL_CO.Text = "上海测试股份有限公司";
					edit.tbTAXYRGNO.Text = "310000000000009";
					Ui.Click(edit, "btOK");
				});
				Ui.Click(manager, "btEdit");
				Assert.AreEqual("上海测试股份有限公司", ((DataView)grid.DataSource)[0]["企业名称"]);
				Assert.AreEqual("310000000000009", ((DataView)grid.DataSource)[0]["税务登记号"]);
				Assert.AreEqual("上海测试股份有限公司|310000000000009", Scalar(Company, "select FULL_CO || '|' || TAXY_RG_NO from company where TRADE_CO='3101930002'"));

				// A name containing a single quote must filter without an error and match nothing.
				name.Text = "O'Neil";
				Ui.Click(manager, "btSelect");
				Assert.AreEqual(0, ((DataView)grid.DataSource).Count);
				// A trade-code prefix with an empty name finds the edited company again.
				Ui.Find<TextBox>(manager, "tbTRADE_CO").Text = "3101";
				name.Text = "";
				Ui.Click(manager, "btSelect");
				Assert.AreEqual("上海测试股份有限公司", ((DataView)grid.DataSource)[0]["企业名称"]);
				grid.CurrentRowIndex = 0;
				Ui.Click(manager, "btDelete");
				Assert.AreEqual(0, ((DataView)grid.DataSource).Count);
				Assert.AreEqual(0L, Scalar(Company, "select count(*) from company where TRADE_CO='3101930002'"));

				Ui.Click(manager, "btShowAll");
				// Show all binds a DataTable instead of a DataView, so the cast changes here; only
				// the seeded company is left.
				Assert.AreEqual(1, ((DataTable)grid.DataSource).Rows.Count);
				Ui.Click(manager, "btOk");
			});
		}

		[Test]
		public void ACompanyWithNoTaxNumberCanBeEdited()
		{
			Sql(Company, "UPDATE company SET TAXY_RG_NO = NULL");
			DlgCompanyMgr manager = new DlgCompanyMgr();
			Ui.Modal(() => manager.ShowDialog(), () =>
			{
				Ui.Find<DataGrid>(manager, "dgCompany").CurrentRowIndex = 0;
				Ui.Later(() =>
				{
					DlgCompanyEdit edit = Ui.Open<DlgCompanyEdit>();
					// A NULL tax number is shown as empty text.
					Assert.AreEqual("", edit.tbTAXYRGNO.Text);
					edit.tbTAXYRGNO.Text = "110101000000009";
					Ui.Click(edit, "btOK");
				});
				Ui.Click(manager, "btEdit");
				Assert.AreEqual("110101000000009", Scalar(Company, "select TAXY_RG_NO from company"));
				manager.Close();
			});
		}

		[Test]
		public void RowsPastTheTwentiethLoseTheirNullsToo()
		{
			// Adds 25 companies, 10 through 34, with empty tax numbers, which makes 26 rows
			// together with the seeded one.
			Sql(Company, "WITH RECURSIVE n(i) AS (SELECT 10 UNION ALL SELECT i + 1 FROM n WHERE i < 34) " +
				"INSERT INTO company (TRADE_CO, FULL_CO, TAXY_RG_NO) SELECT '11019300' || i, '企业' || i, '' FROM n");
			DlgCompanyMgr manager = new DlgCompanyMgr();
			Ui.Modal(() => manager.ShowDialog(), () =>
			{
				DataTable table = ((DataView)Ui.Find<DataGrid>(manager, "dgCompany").DataSource).Table;
				Assert.AreEqual(26, table.Rows.Count);
				// The type column of the last row starts as DBNull and is filled in later, so the
				// test polls for up to 20 seconds before checking every row.
				DateTime deadline = DateTime.Now.AddSeconds(20);
				while (table.Rows[25]["企业类别"] == DBNull.Value && DateTime.Now < deadline)
					System.Threading.Thread.Sleep(100);
				foreach (DataRow row in table.Rows)
					Assert.AreEqual("", row["企业类别"]);
				manager.Close();
			});
		}

		[Test]
		public void TheDictionaryShowsFiltersAndPagesACodeTable()
		{
			// Adds 597 countries with codes 1000 through 1596.
			Sql(Parameter, "WITH RECURSIVE n(i) AS (SELECT 1000 UNION ALL SELECT i + 1 FROM n WHERE i < 1596) " +
				"INSERT INTO COUNTRY SELECT i, '国家' || i FROM n");
			Ui.Modal(DlgDict.OpenDlgDict, () =>
			{
				DlgDict dialog = DlgDict.dlgDict;
				TreeView tree = Ui.Find<TreeView>(dialog, "treeView");
				ListView list = Ui.Find<ListView>(dialog, "listView");
				// The root holds 20 code tables, and index 3 is the currency table with its three
				// seeded rows.
				Assert.AreEqual(20, tree.Nodes[0].Nodes.Count);
				Assert.AreEqual("币制代码", tree.Nodes[0].Nodes[3].Text);
				tree.SelectedNode = tree.Nodes[0].Nodes[3];
				Assert.AreEqual("币制名称", list.Columns[1].Text);
				Assert.AreEqual(3, list.Items.Count);
				Assert.AreEqual("3 项", Ui.Find<Label>(dialog, "CountText").Text);

				// Selects the second field of the combo for the query; "美" matches the single
				// currency 502.
				Ui.Find<ComboBox>(dialog, "comboBox_Field").SelectedIndex = 1;
				TextBox value = Ui.Find<TextBox>(dialog, "textBox_Value");
				value.Text = "美";
				Ui.Click(dialog, "button_Query");
				Assert.AreEqual(1, list.Items.Count);
				Assert.AreEqual("502", list.Items[0].Text);
				value.Text = "";
				Ui.Click(dialog, "button_Query");
				// An empty query value shows a message and leaves the filtered list as it was.
				CollectionAssert.AreEqual(new[] { "未输入查询值" }, Ui.Messages);
				Assert.AreEqual(1, list.Items.Count);
				Ui.Click(dialog, "button_ShowAll");
				Assert.AreEqual(3, list.Items.Count);

				tree.SelectedNode = tree.Nodes[0].Nodes[5];
				// The 600 rows are shown 300 to a page, which gives 2 pages; page 2 begins at code
				// 1297, and the page box maximum follows the page count.
				Assert.AreEqual("600 项", Ui.Find<Label>(dialog, "CountText").Text);
				Assert.AreEqual("2  页", Ui.Find<Label>(dialog, "label_SumPageCount").Text);
				Assert.AreEqual(300, list.Items.Count);
				NumericUpDown page = Ui.Find<NumericUpDown>(dialog, "DownCurrentPage");
				Assert.AreEqual("1000", list.Items[0].Text);
				page.Value = 2;
				Assert.AreEqual(300, list.Items.Count);
				Assert.AreEqual("1297", list.Items[0].Text);
				Assert.AreEqual(2, page.Maximum);
				Ui.Click(dialog, "button_Close");
			});
		}

		[Test]
		public void PickingTheRootClearsTheListAndForgetsTheTable()
		{
			Ui.Modal(DlgDict.OpenDlgDict, () =>
			{
				DlgDict dialog = DlgDict.dlgDict;
				TreeView tree = Ui.Find<TreeView>(dialog, "treeView");
				ListView list = Ui.Find<ListView>(dialog, "listView");
				tree.SelectedNode = tree.Nodes[0].Nodes[3];
				// Going back to the root after a table was shown must clear the list and reset the
				// page count.
				tree.SelectedNode = tree.Nodes[0];
				Assert.AreEqual(0, list.Items.Count);
				Assert.AreEqual("0 页", Ui.Find<Label>(dialog, "label_SumPageCount").Text);
				Ui.Click(dialog, "button_ShowAll");
				// With no table selected, show all reports an error and loads nothing.
				CollectionAssert.AreEqual(new[] { "操作错误" }, Ui.Messages);
				Assert.AreEqual(0, list.Items.Count);
				tree.SelectedNode = tree.Nodes[0].Nodes[3];
				Assert.AreEqual(3, list.Items.Count);
				Ui.Click(dialog, "button_Close");
			});
		}

		[Test]
		public void ADictionaryThatCannotBeReadIsReported()
		{
			// With TRANSAC dropped, table 0 cannot be read. Table 3 is shown first so that the
			// empty list afterwards proves the list was cleared.
			Sql(Parameter, "DROP TABLE TRANSAC");
			Ui.Modal(DlgDict.OpenDlgDict, () =>
			{
				TreeView tree = Ui.Find<TreeView>(DlgDict.dlgDict, "treeView");
				tree.SelectedNode = tree.Nodes[0].Nodes[3];
				tree.SelectedNode = tree.Nodes[0].Nodes[0];
				Assert.AreEqual(0, Ui.Find<ListView>(DlgDict.dlgDict, "listView").Items.Count);
				Ui.Click(DlgDict.dlgDict, "button_Close");
			});
			CollectionAssert.AreEqual(new[] { "提示" }, Ui.Messages);
			// Without DictTableDec the dictionary reports the failure as it opens. The empty steps
			// rely on the dialog closing by itself, or Modal would time out after 60 seconds.
			Sql(Module60, "DROP TABLE DictTableDec");
			Ui.Modal(DlgDict.OpenDlgDict, () => { });
			CollectionAssert.AreEqual(new[] { "提示" }, Ui.Messages);
		}

		[Test]
		public void TheCodeTreeIsBuiltAnewAndThePageBoxWaitsForATable()
		{
			DataSetTreeView view = new DataSetTreeView();
			DictionaryEx first = new DictionaryEx();
			first.Tables.Add("CURR").ExtendedProperties["CName"] = "币制代码";
			view.DataSet = first;
			DictionaryEx second = new DictionaryEx();
			second.ExtendedProperties["Source"] = "参数库";
			second.Tables.Add("PORT").ExtendedProperties["Source"] = "参数库";
			// Assigning a second set rebuilds the tree, so the table of the first set is gone.
			view.DataSet = second;
			TreeView tree = Ui.Find<TreeView>(view, "treeView");
			Assert.AreEqual(1, tree.Nodes.Count);
			Assert.AreEqual("NewDataSet", tree.Nodes[0].Text);
			Assert.AreEqual(1, tree.Nodes[0].Nodes.Count);
			Assert.AreEqual("PORT", tree.Nodes[0].Nodes[0].Text);

			TableListView list = new TableListView();
			// Changing the page before any table is loaded leaves the list empty and must not
			// throw.
			Ui.Find<NumericUpDown>(list, "DownCurrentPage").Value = 2;
			Assert.AreEqual(0, Ui.Find<ListView>(list, "listView").Items.Count);
		}

		[Test]
		public void NoticesThatCannotBeReadAreReportedAndTheListIsEmpty()
		{
			Sql(Module60, "DROP TABLE SH_USERPROMPT");
			// The message comes from the constructor, so the steps wait one more tick for the dialog.
			Ui.Modal(DlgNewsList.OpenDlgNewsList, () => Ui.Later(() =>
			{
				// Open returns the most recently opened DlgNewsList.
				DlgNewsList dialog = Ui.Open<DlgNewsList>();
				Assert.AreEqual(0, Ui.Find<ListView>(dialog, "listView").Items.Count);
				dialog.Close();
			}));
			CollectionAssert.AreEqual(new[] { "提示" }, Ui.Messages);
		}

		[Test]
		public void NoticesAreListedUnreadFirstMarkedReadAndDeleted()
		{
			// Adds an unread notice, ISVIEW '0', next to the seeded ones.
			Sql(Module60, "INSERT INTO SH_USERPROMPT VALUES ('2024-04-01', '四月公告', '0')");
			Ui.Modal(DlgNewsList.OpenDlgNewsList, () =>
			{
				DlgNewsList dialog = Ui.Open<DlgNewsList>();
				ListView list = Ui.Find<ListView>(dialog, "listView");
				RichTextBox text = Ui.Find<RichTextBox>(dialog, "richTextBox");
				Assert.AreEqual("2024-04-01|2024-03-01|2024-02-15", string.Join("|", Column(list)));
				// The unread 2024-03-01 notice is drawn bold and red.
				Assert.IsTrue(list.Items[1].Font.Bold);
				Assert.AreEqual(System.Drawing.Color.Red, list.Items[1].ForeColor);
				list.Items[1].Selected = true;
				// Selecting a notice shows its date and content and sets ISVIEW to 1 in the table.
				Assert.AreEqual("2024-03-01\n申报系统升级通知：3月2日起启用新版本。\n", text.Text);
				Assert.AreEqual("1", Scalar(Module60, "select ISVIEW from SH_USERPROMPT where VERSIONID='2024-03-01'"));
				// Marking the notice read keeps the order and drops the bold.
				Assert.AreEqual("2024-04-01|2024-03-01|2024-02-15", string.Join("|", Column(list)));
				Assert.IsFalse(list.Items[1].Font.Bold);

				Sql(Module60, "INSERT INTO SH_USERPROMPT VALUES ('2024-05-01', '五月公告', '0')");
				// Menu item 0 reloads the list, which picks up the notice inserted just before.
				list.ContextMenu.MenuItems[0].PerformClick();
				Assert.AreEqual("2024-05-01|2024-04-01|2024-03-01|2024-02-15", string.Join("|", Column(list)));
				list.Items[2].Selected = true;
				list.Items[3].Selected = true;
				// Menu item 1 deletes every selected notice from the list and from the table.
				list.ContextMenu.MenuItems[1].PerformClick();
				Assert.AreEqual("2024-05-01|2024-04-01", string.Join("|", Column(list)));
				Assert.AreEqual(2L, Scalar(Module60, "select count(*) from SH_USERPROMPT"));
				Ui.Click(dialog, "btnClose");
			});
			// Opening with a version id shows that notice at once and marks it read.
			Ui.Modal(() => DlgNewsList.OpenDlgNewsList("2024-05-01"), () =>
			{
				DlgNewsList dialog = Ui.Open<DlgNewsList>();
				StringAssert.StartsWith("2024-05-01\n五月公告", Ui.Find<RichTextBox>(dialog, "richTextBox").Text);
				Assert.AreEqual("1", Scalar(Module60, "select ISVIEW from SH_USERPROMPT where VERSIONID='2024-05-01'"));
				dialog.Close();
			});
		}

		/// <summary>
		/// Returns the text of sub-item 1 of each row, which holds the notice date, in list order.
		/// </summary>
		private static string[] Column(ListView list)
		{
			string[] texts = new string[list.Items.Count];
			for (int i = 0; i < texts.Length; i++)
				texts[i] = list.Items[i].SubItems[1].Text;
			return texts;
		}
	}
}

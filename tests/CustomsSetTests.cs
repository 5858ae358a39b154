/*
 * Exercises the customsSet object against the test databases. It covers a bill's status cycle in
 * form_head_rel, print types, defaults and deletion, and code lookups that fill combo boxes. It
 * also covers value formatting, counting and cleanup on a declaration built by
 * DeclarationTests.Declaration.
 */
using System.Windows.Forms;
using NUnit.Framework;

namespace telberix.Customs.Tests
{
	public class CustomsSetTests : DbTest
	{
		[Test]
		public void ABillMovesThroughItsStatuses()
		{
			// Saving the head alone is enough here, since the status calls below work from
			// form_head_rel.
			DeclarationTests.Declaration("100000001", "I").SetCustomsFormToDatabase();
			Assert.AreEqual("存盘不发送", customsSet.GetBillStatus("100000001"));
			Assert.IsTrue(customsSet.PreSendBill("100000001"));
			Assert.AreEqual("存盘待发送", customsSet.GetBillStatus("100000001"));
			// A bill waiting to be sent can be selected. Once is_status is set to '2' directly,
			// selection is refused.
			Assert.IsTrue(customsSet.SelectedBill("100000001"));
			Sql(Module60, "update form_head_rel set is_status='2'");
			Assert.AreEqual("发送未获回执", customsSet.GetBillStatus("100000001"));
			Assert.IsFalse(customsSet.SelectedBill("100000001"));
			// ResetBill returns a sent bill to the saved-not-sent status.
			Assert.IsTrue(customsSet.ResetBill("100000001"));
			Assert.AreEqual("存盘不发送", customsSet.GetBillStatus("100000001"));
			// PreDeleteBill only marks the bill: its status becomes the delete text while the row
			// stays.
			Assert.IsTrue(customsSet.PreDeleteBill("100000001"));
			Assert.AreEqual("删除", customsSet.GetBillStatus("100000001"));
			// An unknown id gives an empty status, and a blank id makes ResetBill return false.
			Assert.AreEqual("", customsSet.GetBillStatus("100000002"));
			Assert.IsFalse(customsSet.ResetBill(" "));
		}

		[Test]
		public void PrintTypeDefaultsAndDeletion()
		{
			Sql(Module60, "INSERT INTO CUSTOMS_RESULT VALUES ('510020240000001', '100000001', 'g', '2024-03-01'), " +
				"('510020240000002', '100000002', 'L', '2024-03-01')");
			// Result code 'g' is expected to give print type "1", and 'L' to give "0".
			Assert.AreEqual("1", customsSet.SelectPrintType("510020240000001"));
			Assert.AreEqual("0", customsSet.SelectPrintType("510020240000002"));
			// CheckDefault is false until a declaration stored under inputDefault exists. After
			// that it is true only for that declaration's I/E flag, so 'E' and the unknown 'X'
			// stay false.
			Assert.IsFalse(customsSet.CheckDefault("I"));
			DeclarationTests.Declaration(customsSet.inputDefault, "I").SetCustomsFormToDatabase();
			Assert.IsTrue(customsSet.CheckDefault("I"));
			Assert.IsFalse(customsSet.CheckDefault("E"));
			Assert.IsFalse(customsSet.CheckDefault("X"));
			DeclarationTests.Declaration("100000001", "I").SetCustomsFormToDatabase();
			// DeleteBill removes the head row and this bill's CUSTOMS_RESULT row, leaving the
			// other bill's result; counts come back as long, hence 0L and 1L. An empty id returns
			// false.
			Assert.IsTrue(customsSet.DeleteBill("100000001"));
			Assert.AreEqual(0L, Scalar(Module60, "select count(*) from form_head_rel where pre_entry_id='100000001'"));
			Assert.AreEqual(1L, Scalar(Module60, "select count(*) from CUSTOMS_RESULT"));
			Assert.IsFalse(customsSet.DeleteBill(""));
		}

		[Test]
		public void CodesAreLookedUpInTheirTables()
		{
			// Only the horse has a classify row, and GetClassMark below depends on that.
			Sql(Complex, "INSERT INTO complex VALUES ('0101210010', '', '马', 'A'), ('8471300000', '', '笔记本电脑', '7')");
			Sql(Classify, "INSERT INTO classify VALUES ('纯种马', '0101210010')");
			// The CURR rows are not inserted in this test; the assertions expect 110, 142 and 502
			// to exist and 999 not to.
			Assert.IsTrue(customsSet.CheckCode("142", (int)codeType.CURR));
			Assert.IsFalse(customsSet.CheckCode("999", (int)codeType.CURR));
			Assert.AreEqual("美元(502)", customsSet.GetComboBoxName("502", (int)codeType.CURR));
			Assert.AreEqual("", customsSet.GetComboBoxName("999", (int)codeType.CURR));
			Assert.AreEqual("北京示例贸易有限公司(1101910001)", customsSet.GetComboBoxName("1101910001", 18));

			ComboBox box = new ComboBox();
			customsSet.initComboBox(box, (int)codeType.CURR);
			// Items are name(code) strings, in the order shown.
			CollectionAssert.AreEqual(new[] { "港币(110)", "人民币(142)", "美元(502)" }, box.Items);
			box.Text = "14";
			// The partial code "14" matches one entry, so setCombox returns 1 and writes the full
			// text back. "欧" matches none, so it returns 0 and clears the text.
			Assert.AreEqual(1, customsSet.setCombox(box, "CURR_CODE", "CURR_NAME", "CURR_NAME", "CURR", "", ""));
			Assert.AreEqual("人民币(142)", box.Text);
			box.Text = "欧";
			Assert.AreEqual(0, customsSet.setCombox(box, "CURR_CODE", "CURR_NAME", "CURR_NAME", "CURR", "", ""));
			Assert.AreEqual("", box.Text);
			// GetTradeCode and GetTradeName write their result into the box's text, and an unknown
			// code leaves the text empty.
			customsSet.GetTradeCode("北京示例贸易有限公司", box);
			Assert.AreEqual("1101910001", box.Text);
			customsSet.GetTradeName("1101910001", box);
			Assert.AreEqual("北京示例贸易有限公司", box.Text);
			box.Text = "";
			customsSet.GetTradeName("0000000000", box);
			Assert.AreEqual("", box.Text);

			// GetCoType gives the company type with its code, or an empty string for a company not
			// on file.
			Assert.AreEqual("国有企业(1)", customsSet.GetCoType("1101910001"));
			Assert.AreEqual("", customsSet.GetCoType("1101990001"));
			// CheckComplex accepts null as its second argument.
			Assert.IsTrue(customsSet.CheckComplex("8471300000", null));
			Assert.IsFalse(customsSet.CheckComplex("8471300001", ""));
			Assert.IsTrue(customsSet.CheckCompany("1101910001"));
			Assert.IsFalse(customsSet.CheckCompany("0000000000"));
			clsCustomsFormListSet goods = new clsCustomsFormListSet();
			goods.g_name = "纯种马";
			goods.code_t = "0101210010";
			// The class mark is expected to be "0" for the classified horse and for the laptop
			// code found in complex. It becomes "1" once the code is missing from complex.
			Assert.AreEqual("0", customsSet.GetClassMark(goods));
			goods.g_name = "笔记本电脑";
			goods.code_t = "8471300000";
			Assert.AreEqual("0", customsSet.GetClassMark(goods));
			goods.code_t = "8471300001";
			Assert.AreEqual("1", customsSet.GetClassMark(goods));
		}

		[Test]
		public void ValuesAreFormattedCountedAndCleared()
		{
			// Quantities get three decimals, prices four and totals two, and null formats as zero.
			Assert.AreEqual("12.500", customsSet.FormatQuantity("12.5"));
			Assert.AreEqual("0.000", customsSet.FormatQuantity(null));
			Assert.AreEqual("3.1000", customsSet.FormatPrice("3.1"));
			Assert.AreEqual("15.00", customsSet.FormatTotalPrice("15"));
			// getCodeOrName splits name(code) text. With nothing before the bracket, the whole
			// text comes back as the code.
			Assert.AreEqual("502", customsSet.getCodeOrName("美元(502)", customsSet.CODE));
			Assert.AreEqual("美元", customsSet.getCodeOrName("美元(502)", customsSet.NAME));
			Assert.AreEqual("(502)", customsSet.getCodeOrName("(502)", customsSet.CODE));
			// CheckLength allows a string exactly at the limit.
			Assert.IsTrue(customsSet.CheckLength("abc", 3));
			Assert.IsFalse(customsSet.CheckLength("abcd", 3));

			clsCustomsFormSet form = DeclarationTests.Declaration("100000001", "I");
			// Each row gives a model and a weight. The fourth container has an empty weight, and
			// ClearEmptyItem is expected to keep three of the four.
			foreach (string[] row in new[] { new[] { "L", "1" }, new[] { "S", "2" }, new[] { "L", "3" }, new[] { "S", "" } })
			{
				clsCustomsContainerSet container = new clsCustomsContainerSet();
				container.Container_no = "TGHU000000" + row[1];
				container.Container_model = row[0];
				container.Container_wt = row[1];
				form.ContainerList.Add(container);
			}
			// These certificates carry only a document code. GetCertificate joins the distinct
			// codes in first-seen order, so A, B, A gives "AB", and ClearEmptyItem is expected to
			// drop all three.
			foreach (string code in new[] { "A", "B", "A" })
			{
				clsCustomsFormCertificatesSet certificate = new clsCustomsFormCertificatesSet();
				certificate.Docu_code = code;
				form.Certificates.Add(certificate);
			}
			// An all-empty goods line inserted first must be removed by ClearEmptyItem, leaving
			// the two real lines.
			clsCustomsFormListSet blank = new clsCustomsFormListSet();
			blank.g_no = blank.code_t = blank.g_name = "";
			form.FormLists.Insert(0, blank);
			Assert.AreEqual("6", customsSet.GetContainerCount(form));
			Assert.AreEqual("AB", customsSet.GetCertificate(form));
			customsSet.ClearEmptyItem(form);
			Assert.AreEqual(2, form.FormLists.Count);
			Assert.AreEqual(3, form.ContainerList.Count);
			Assert.AreEqual(0, form.Certificates.Count);
		}

		[Test]
		public void StatusTextAndTheConfiguredConnectionComeFromTheirFullerTwins()
		{
			// Both status converters must give the same text for "1", and GetConfigSQLConnection
			// must equal the connection string the tests use.
			Assert.AreEqual("结关", Status.ConvertStatus("r"));
			Assert.AreEqual(customsSet.GetStatusDescription("1"), Status.ConvertStatus("1"));
			Assert.AreEqual(Conn, customsSet.GetConfigSQLConnection());
		}
	}
}

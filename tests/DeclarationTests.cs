/*
 * Round-trips declarations through clsCustomsFormSet against the Module60 tables. The Declaration
 * helper, which the other test classes also call, builds an import or export head with two goods
 * lines. The tests save that declaration, read it back, check rejected saves and new ids, and
 * delete it.
 */
using System;
using NUnit.Framework;

namespace telberix.Customs.Tests
{
	public class DeclarationTests : DbTest
	{
		/// <summary>
		/// The apostrophe in trade_name must survive saving and reading back. gross_wt is set while
		/// net_wt is left unset, and net_wt is expected to read back empty.
		/// </summary>
		internal static clsCustomsFormSet Declaration(string preEntryId, string ieFlag)
		{
			clsCustomsFormSet form = new clsCustomsFormSet(Conn);
			form.pre_entry_id = preEntryId;
			form.ie_flag = ieFlag;
			form.trade_mode = "0110";
			form.district_code = "11019";
			form.trade_name = "O'Brien 贸易";
			form.gross_wt = "12.5";
			form.is_status = "0";
			foreach (string[] goods in new[] { new[] { "1", "0101210010", "马" }, new[] { "2", "8471300000", "笔记本电脑" } })
			{
				clsCustomsFormListSet line = new clsCustomsFormListSet();
				line.g_no = goods[0];
				line.code_t = goods[1];
				line.g_name = goods[2];
				line.qty_1 = "3";
				form.FormLists.Add(line);
			}
			return form;
		}

		[Test]
		public void ADeclarationIsSavedReadBackAndDeleted()
		{
			clsCustomsFormSet form = Declaration("100000001", "I");
			clsCustomsContainerSet container = new clsCustomsContainerSet();
			container.Order_no = "1";
			container.Container_no = "TGHU1234567";
			container.Container_model = "L";
			container.Container_wt = "3800";
			form.ContainerList.Add(container);
			clsCustomsFormCertificatesSet certificate = new clsCustomsFormCertificatesSet();
			certificate.Order_no = "1";
			certificate.Docu_code = "A";
			certificate.Cert_code = "110000000000001";
			form.Certificates.Add(certificate);
			// The head, lines, containers and certificates are saved by four separate calls, and
			// each must report success.
			Assert.IsTrue(form.SetCustomsFormToDatabase());
			Assert.IsTrue(form.SetCustomsFormListToDatabase());
			Assert.IsTrue(form.SetCustomsContainersToDatabase());
			Assert.IsTrue(form.SetCustomsCertificatesToDatabase());

			clsCustomsFormSet read = new clsCustomsFormSet(Conn);
			Assert.IsTrue(read.getCustomsForm("100000001"));
			Assert.AreEqual("I", read.ie_flag);
			Assert.AreEqual("O'Brien 贸易", read.trade_name);
			Assert.AreEqual("12.5", read.gross_wt);
			Assert.AreEqual("", read.net_wt);
			Assert.AreEqual(2, read.FormLists.Count);
			Assert.AreEqual("笔记本电脑", ((clsCustomsFormListSet)read.FormLists[1]).g_name);
			Assert.AreEqual("TGHU1234567", ((clsCustomsContainerSet)read.ContainerList[0]).Container_no);
			Assert.AreEqual("A", ((clsCustomsFormCertificatesSet)read.Certificates[0]).Docu_code);
			// GetMaxID is expected to give "2" here, even though the stored id is 100000001.
			Assert.AreEqual("2", read.GetMaxID());

			// delCustomsForm must clear the bill from all four tables.
			read.delCustomsForm("100000001");
			foreach (string table in new[] { "form_head_rel", "FORM_LIST_REL", "Container_Number", "FORM_CERTIFICATE" })
				Assert.AreEqual(0L, Scalar(Module60, "select count(*) from " + table));
		}

		[Test]
		public void AnotherTypeOrABadNumberIsNotSaved()
		{
			Assert.IsTrue(Declaration("100000001", "I").SetCustomsFormToDatabase());
			// A second save of the same id with export flag E is refused. A lowercase 'i' is
			// accepted, replaces the stored trade mode and is stored as 'I'.
			Assert.IsFalse(Declaration("100000001", "E").SetCustomsFormToDatabase());
			clsCustomsFormSet again = Declaration("100000001", "i");
			again.trade_mode = "0214";
			Assert.IsTrue(again.SetCustomsFormToDatabase());
			Assert.AreEqual("I|0214", Scalar(Module60, "select ie_flag || '|' || trade_mode from form_head_rel"));
			again.gross_wt = "12,5";
			// A comma decimal makes the save throw FormatException rather than return false.
			Assert.Throws<FormatException>(() => again.SetCustomsFormToDatabase());
		}

		[Test]
		public void ADeclarationThatCannotBeReadIsNotFound()
		{
			// A missing bill and an unreachable database both throw a plain Exception with the
			// same not-found message.
			Exception missing = Assert.Throws<Exception>(() => new clsCustomsFormSet(Conn).getCustomsForm("100000001"));
			Assert.AreEqual("指定编号的单据不存在", missing.Message);
			clsCustomsFormSet noDatabase = new clsCustomsFormSet("Provider=SQLOLEDB;Data Source=missing.db");
			Exception failed = Assert.Throws<Exception>(() => noDatabase.getCustomsForm("100000001"));
			Assert.AreEqual("指定编号的单据不存在", failed.Message);
			Assert.IsTrue(Declaration("100000001", "I").SetCustomsFormToDatabase());
			Sql(Module60, "DROP TABLE FORM_LIST_REL");
			// Once a head exists, a missing lines table makes reading fail with some exception.
			Assert.Catch(() => new clsCustomsFormSet(Conn).getCustomsForm("100000001"));
		}

		[Test]
		public void ABadLineLeavesTheStoredLinesAsTheyWere()
		{
			clsCustomsFormSet form = Declaration("100000001", "I");
			Assert.IsTrue(form.SetCustomsFormListToDatabase());
			((clsCustomsFormListSet)form.FormLists[1]).qty_1 = "三";
			// A non-numeric quantity makes the second save throw, and the two lines from the first
			// save stay stored.
			Assert.Throws<FormatException>(() => form.SetCustomsFormListToDatabase());
			Assert.AreEqual(2L, Scalar(Module60, "select count(*) from FORM_LIST_REL"));
		}

		[Test]
		public void ANewIdSkipsNumbersInUse()
		{
			Declaration("1", "I").SetCustomsFormToDatabase();
			Declaration("3", "I").SetCustomsFormToDatabase();
			// With ids 1 and 3 taken, "4" is expected: one past the highest id, not the free 2.
			Assert.AreEqual("4", new clsCustomsFormSet(Conn).GetMaxID());
		}
	}
}

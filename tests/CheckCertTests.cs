/*
 * Checks CheckCert's licence answer for a declaration built by DeclarationTests.Declaration. The
 * answer is checked against trade-mode, area and commodity rows that are inserted before each
 * test.
 */
using NUnit.Framework;

namespace telberix.Customs.Tests
{
	public class CheckCertTests : DbTest
	{
		/// <summary>
		/// Trade mode 0110 in district type 1 controls licences 7, A and X on imports. Horses need A,
		/// laptops need 7, which trade mode 0110's area rule turns into 1 for 8471 goods.
		/// </summary>
		[SetUp]
		public void MakeRules()
		{
			// Trade mode '0214' controls no licences; the head test uses it to get the
			// no-documents answer.
			Sql(Parameter, "INSERT INTO TRADE_MO VALUES ('0110', '1', '7AX', '4'), ('0214', '1', '', '')");
			Sql(Parameter, "INSERT INTO AREA_PRE VALUES ('0110', '7', '1', '8471000000', '8471999999', '', '', '', '1')");
			Sql(Complex, "INSERT INTO complex VALUES ('0101210010', '', '马', 'A'), ('8471300000', '', '笔记本电脑', '7'), " +
				"('9999000000', '', '未知', 'X')");
		}

		[Test]
		public void EachLineGetsItsOwnLicencesWithTheAreaRuleOfTheTradeMode()
		{
			clsCustomsFormSet form = DeclarationTests.Declaration("100000001", "I");
			// The expected lines are A for the horse line and 1 for the laptop line, joined by a
			// newline.
			Assert.AreEqual("A:入境货物通关单\n1:进口许可证", new CheckCert(Conn, form).CheckNeedCert());
		}

		[Test]
		public void AnAnswerStartsWithTheFirstLicenceFound()
		{
			clsCustomsFormSet form = DeclarationTests.Declaration("100000001", "I");
			((clsCustomsFormListSet)form.FormLists[0]).code_t = "9999000000";
			// With the first line's code changed to 9999000000, the expected answer holds only the
			// laptop line's licence.
			Assert.AreEqual("1:进口许可证", new CheckCert(Conn, form).CheckNeedCert());
		}

		[Test]
		public void TheHeadIsCheckedBeforeTheLines()
		{
			clsCustomsFormSet form = DeclarationTests.Declaration("100000001", "I");
			form.district_code = "";
			// An empty district code gives the required-fields message before any line is looked
			// at.
			Assert.AreEqual("地区代码,监管方式,货主地区,各个表体商品号不能为空", new CheckCert(Conn, form).CheckNeedCert());
			form.district_code = "11019";
			form.trade_mode = "0214";
			// After the district is restored, trade mode '0214' gives the no-documents answer.
			Assert.AreEqual("不需要随附单据", new CheckCert(Conn, form).CheckNeedCert());
		}

		[Test]
		public void ATradeModeThatCannotBeReadEndsTheCheckWithItsError()
		{
			Sql(Parameter, "DROP TABLE TRADE_MO");
			clsCustomsFormSet form = DeclarationTests.Declaration("100000001", "I");
			// Dropping TRADE_MO must make the check throw, and the exception may be anything
			// except a NullReferenceException.
			Assert.IsNotInstanceOf<System.NullReferenceException>(Assert.Catch(() => new CheckCert(Conn, form).CheckNeedCert()));
		}
	}
}

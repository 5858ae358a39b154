/*
 * Checks CheckData's date and number normalisers and the bError flag that each date call sets.
 */
using System;
using NUnit.Framework;

namespace telberix.Customs.Tests
{
	public class CheckDataTests
	{
		[Test]
		public void DatesAndNumbersAreCleanedUp()
		{
			CheckData check = new CheckData();
			string year = DateTime.Now.Year.ToString();
			Assert.AreEqual("2024-03-05", check.strCheckDateTime("2024/3/5"));
			Assert.AreEqual("1985-12-01", check.strCheckDateTime("85.12.1"));
			// A month and day given alone take the current year, and "45" is read as month 4, day
			// 5.
			Assert.AreEqual(year + "-03-05", check.strCheckDateTime("3/5"));
			Assert.AreEqual(year + "-04-05", check.strCheckDateTime("45"));
			Assert.AreEqual("12.00", check.CheckNumber("12", 6, 2));
			Assert.AreEqual("0.50", check.CheckNumber(".5", 6, 2));
			// A non-numeric character gives zero at the requested scale.
			Assert.AreEqual("0.00", check.CheckNumber("1a", 6, 2));
			// Seven integer digits exceed the six allowed, so the result is "0".
			Assert.AreEqual("0", check.CheckNumber("1234567", 6, 0));
		}

		[Test]
		public void AGoodDateAfterABadOneIsStillRead()
		{
			CheckData check = new CheckData();
			Assert.AreEqual("0000-00-00", check.strCheckDateTime("2024/13/5"));
			Assert.IsTrue(check.bError);
			// Each call resets bError, so one failed date does not mark later reads as failed.
			Assert.AreEqual("2024-03-05", check.strCheckDateTime("2024/3/5"));
			Assert.IsFalse(check.bError);
		}

		[Test]
		public void EmptyForeignOrMissingDatesAndOversizedDecimalsAreCleared()
		{
			CheckData check = new CheckData();
			// An empty string, full-width digits, 30 February, month 0 and day 0 each give the
			// zero date and set bError.
			foreach (string date in new[] { "", "２０２４/3/5", "2024/2/30", "2024/0/5", "2024/4/0" })
			{
				Assert.AreEqual("0000-00-00", check.strCheckDateTime(date), date);
				Assert.IsTrue(check.bError, date);
			}
			// Three decimals against a scale of two are expected to give "0.00", not a rounded
			// value.
			Assert.AreEqual("0.00", check.CheckNumber("12345.678", 6, 2));
		}
	}
}

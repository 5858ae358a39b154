using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using NUnit.Framework;

namespace telberix.Customs.Tests
{
	/// <summary>
	/// Each test runs in a new working folder holding the five databases made from db/. On Mono
	/// DBConnection finds the Access files there under names that begin with a backslash.
	/// </summary>
	[Apartment(System.Threading.ApartmentState.STA)]
	public abstract class DbTest
	{
		protected const string Module60 = "module60.db";
		protected const string Parameter = "\\parameterDb.mdb";
		protected const string Company = "\\CompanyDb.mdb";
		protected const string Complex = "\\complexDB.mdb";
		protected const string Classify = "\\ClassifyDb.mdb";
		/// <summary>The "module60" connection string of tests/App.config.</summary>
		protected const string Conn = "Provider=SQLOLEDB;Data Source=module60.db;Integrated Security=SSPI";

		private string home;
		private string folder;

		[SetUp]
		public void MakeDatabases()
		{
			home = Environment.CurrentDirectory;
			folder = Path.Combine(Path.GetTempPath(), "customs-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			Environment.CurrentDirectory = folder;
			string scripts = Path.Combine(TestContext.CurrentContext.TestDirectory, "db");
			Sql(Module60, File.ReadAllText(Path.Combine(scripts, "module60.sql")));
			Sql(Parameter, File.ReadAllText(Path.Combine(scripts, "ParameterDb.sql")));
			Sql(Company, File.ReadAllText(Path.Combine(scripts, "CompanyDb.sql")));
			Sql(Complex, File.ReadAllText(Path.Combine(scripts, "complexDB.sql")));
			Sql(Classify, File.ReadAllText(Path.Combine(scripts, "ClassifyDb.sql")));
			customsSet.connectionString = Conn;
		}

		[TearDown]
		public void RemoveDatabases()
		{
			Environment.CurrentDirectory = home;
			Directory.Delete(folder, true);
		}

		protected static void Sql(string file, string sql)
		{
			using (SqliteConnection connection = new SqliteConnection("Data Source=" + file))
			{
				connection.Open();
				using (SqliteCommand command = new SqliteCommand(sql, connection))
					command.ExecuteNonQuery();
			}
		}

		protected static object Scalar(string file, string sql)
		{
			using (SqliteConnection connection = new SqliteConnection("Data Source=" + file))
			{
				connection.Open();
				using (SqliteCommand command = new SqliteCommand(sql, connection))
					return command.ExecuteScalar();
			}
		}
	}

	/// <summary>
	/// A modal dialog runs its own message loop, so the steps that act inside it run from Forms
	/// timers. Message boxes are closed as they appear and their captions kept in Messages.
	/// </summary>
	static class Ui
	{
		public static readonly List<string> Messages = new List<string>();
		private static Exception failure;

		/// <summary>
		/// Opens a dialog with show, which returns when the dialog closes, and runs steps inside it.
		/// A failure of the steps, or a dialog that stays open, closes every form and is rethrown.
		/// </summary>
		public static void Modal(Action show, Action steps)
		{
			failure = null;
			Messages.Clear();
			DateTime deadline = DateTime.Now.AddSeconds(60);
			Timer closer = new Timer();
			closer.Interval = 100;
			closer.Tick += delegate
			{
				foreach (Form form in Forms())
					if (form.GetType().Name == "MessageBoxForm")
					{
						Messages.Add(form.Text);
						form.Close();
					}
				if (DateTime.Now > deadline)
					Fail(new TimeoutException("a dialog stayed open"));
			};
			closer.Start();
			Later(steps);
			try
			{
				show();
			}
			finally
			{
				closer.Stop();
				closer.Dispose();
			}
			if (failure != null)
				ExceptionDispatchInfo.Capture(failure).Throw();
		}

		/// <summary>Runs act once, from the message loop that runs then.</summary>
		public static void Later(Action act)
		{
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				timer.Stop();
				timer.Dispose();
				try
				{
					act();
				}
				catch (Exception e)
				{
					Fail(e);
				}
			};
			timer.Start();
		}

		private static void Fail(Exception e)
		{
			if (failure == null)
				failure = e;
			foreach (Form form in Forms())
				form.Close();
		}

		private static List<Form> Forms()
		{
			return Application.OpenForms.Cast<Form>().ToList();
		}

		public static T Open<T>() where T : Form
		{
			return Forms().OfType<T>().Last();
		}

		public static T Find<T>(Control root, string name) where T : Control
		{
			return (T)root.Controls.Find(name, true)[0];
		}

		public static void Click(Control root, string name)
		{
			Find<Button>(root, name).PerformClick();
		}
	}
}

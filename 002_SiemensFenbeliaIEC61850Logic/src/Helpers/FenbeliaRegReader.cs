/*
 * Reads user information and program paths from the local machine registry once, when the
 * singleton is created, and exposes them as read-only strings. A missing key is skipped, and a
 * missing value leaves its property empty. IsValid becomes true when all reads finish without an
 * exception, even if no key existed. An exception leaves it false and keeps the values read up to
 * that point.
 */
using System;
using Microsoft.Win32;
using Siemens.Fenbelia.IEC61850Logic.Commands;
using Siemens.Siprotec.SclNET;




namespace Siemens.Fenbelia.IEC61850Logic.Helpers
{
	public class FenbeliaRegReader
	{
		/// <summary>
		/// Built during type initialization; the registry is not read again afterwards.
		/// </summary>
		public static readonly FenbeliaRegReader Instance = new FenbeliaRegReader();
		
		
		private string m_name = string.Empty;
		public string Name
		{
			get { return m_name; }
		}
		private string m_company = string.Empty;
		public string Company
		{
			get { return m_company; }
		}	
		private string m_serial = string.Empty;
		public string Serial
		{
			get { return m_serial; }
		}
		private string m_version = string.Empty;
		public string Version
		{
			get { return m_version; }
		}
		
		private bool m_isValid = false;
		public  bool IsValid
		{
			get { return m_isValid; }
		}

		private string m_sysKonPath = string.Empty;
		public string SysKonPath
		{
			get { return m_sysKonPath; }
		}

		private string m_XMLValidatorPath = string.Empty;
		public string XMLValidatorPath
		{
			get { return m_XMLValidatorPath; }
		}
		
		private string m_XMLSchemaPath = string.Empty;
		public string XMLSchemaPath
		{
			get { return m_XMLSchemaPath; }
		}
		
		private string m_step7Path = string.Empty;
		public string Step7Path
		{
			get { return m_step7Path; }
		}


		private string m_geratypsPathRelative = string.Empty;
		public string GeratypsPath
		{
			// Joins the STEP7 directory and the relative catalog path with a backslash: "A" and
			// "B" give "A\B", and two empty values give "\".
			get { return m_step7Path +@"\" + m_geratypsPathRelative;}
		}

		private FenbeliaRegReader()
		{
			ReadFenbeliaReg();
		}

		private void ReadFenbeliaReg()
		{
			try
			{
				RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Siemens\Fenbelia4\Userinfo");
				string s;
				// Each value is cast to string, so a value stored with another registry type
				// throws InvalidCastException, which the catch below turns into IsValid = false.
				if(null != key)
				{
					s = (string) key.GetValue("Name");		
					if(null!=s) m_name = s;

					s = (string) key.GetValue("Company");
					if(null!=s) m_company = s;

					s = (string) key.GetValue("Serialnumber");
					if(null!=s) m_serial = s;

					s = (string) key.GetValue("Version");
					if(null!=s) m_version = s;
				}

				key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Siemens\Fenbelia4\Programme");
				if(null != key)
				{
					s = (string) key.GetValue("SysKon");
					if(null!=s) m_sysKonPath = s;

					s = (string) key.GetValue("XMLValidator");
					if(null!=s) m_XMLValidatorPath = s;

					s = (string) key.GetValue("XMLSchema");
					if(null!=s) m_XMLSchemaPath = s;
				}

				key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Siemens\STEP7\2.0\General\Paths");
				if(null != key)
				{
					s = (string) key.GetValue("Step7_Dir");
					if(null!=s) m_step7Path = s;
				}
				
				key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Siemens\Fenbelia4\Geraetekatalog\Allgemein");
				if(null != key)
				{
					string s2 = (string) key.GetValue("Pfad");
					if(null!=s2) m_geratypsPathRelative = s2;
				}
				// Set only after all four keys have been processed.
				m_isValid = true;
			}
			catch(Exception e)
			{
				// Logs the exception text, message and stack trace; the properties keep any values
				// assigned before the failure.
				PTD.Trace.WriteLine("Zugriff auf die Registry nicht möglich, Ausnahme aufgetreten: " + e.ToString() + e.Message + e.StackTrace, "FenbeliaRegReader.ReadFenbeliaReg");
				m_isValid = false;
			}
		}
	}
}

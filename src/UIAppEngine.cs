/*
 * Provides a COM-creatable engine that opens and closes the index server session kept in the
 * static AppEngine.IXWrapperInterface, which the UI controls read. Its static constructor hooks
 * assembly resolution for the whole AppDomain before the first member is used, so failed loads are
 * looked up in an assemblies.xml list. Login and Logout do nothing while the static IgnoreLogout
 * is true, so the shared connection is then neither replaced nor cleared.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms ;
using System.Xml ;

using Sysworx.Forms;
using ECMCommander.Interfaces;
using ECMCommander.Configuration;

using Sysworx.Runtime.Wrappers.ELOIndexServerBS;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS.Configuration;

namespace ECMCommander.UI
{
	[ComVisible(true)]
	[Guid("57603512-E9AE-4d7d-8767-5E59DC164518")]
	[ProgId("ECMCommander.UIAppEngine")]
	public class UIAppEngine
	{
		
		//+##########################################################################################
		//+##########################################################################################
        /// <summary>
        /// Registers the assembly resolver.
        /// </summary>
		static UIAppEngine()
		{
			AppDomain.CurrentDomain.AssemblyResolve +=new ResolveEventHandler(CurrentDomain_AssemblyResolve);
		}

		private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
		{
			Assembly retAsm = null;

			if(args.Name.Contains("XmlSerializers"))
				return retAsm; // Prevent XmlSerializers trying to catch an unknown Name without try{}-block .. no matter what retAsm is..

			// The list is <this assembly's folder>\..\Assemblies\assemblies.xml; DIR is that
			// Assemblies folder, against which file names in the list are resolved.
			string arcPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),@"..\Assemblies\");
			string arcXmlPath = Path.Combine(arcPath, "assemblies.xml");
			string DIR = Path.GetDirectoryName(arcXmlPath);
			if(File.Exists(arcXmlPath))
			{
				XmlDocument xd = new XmlDocument();
				xd.XmlResolver = null;
				xd.Load(arcXmlPath);
				// Each assemblyitem whose assemblyname equals the requested full name is loaded,
				// so with several matches the last one is returned; a missing list or no match
				// returns null and the load fails.
				foreach(XmlNode el in xd.SelectSingleNode("configuration/assemblyitems").SelectNodes("assemblyitem"))
				{
					if(el.SelectSingleNode("assemblyname").InnerText == args.Name)
					{

						string file = Path.Combine(DIR, el.SelectSingleNode("filename").InnerText);
						file = Path.GetFullPath(file);
						retAsm = Assembly.LoadFrom(file, Assembly.GetExecutingAssembly().Evidence);
					}
				}
			}
			return retAsm;
		}

		public static bool IgnoreLogout{get;set;}

		public bool HasIXConnection
		{
			get {return AppEngine.IXWrapperInterface!=null;}
		}

		public bool TopMostFlag
		{
			get{return DialogTools.TopMostFlag;}
			set {DialogTools.TopMostFlag = value;}
		}
		//+##########################################################################################
		#region Login/Logout

		public void Login(string userName, string password, string indexServerURL, string runas)
		{
			if(!IgnoreLogout)
			{
				ELOIXConfig config = new ELOIXConfig();
				config.UserName = userName;
				config.Password = password;
				config.RunAs = runas;
				config.IndexServerURL = indexServerURL;
				// Language and country are fixed to German for every session.
				config.Language = "de";
				config.Country = "DE";

				ELOIXWrapper ix = new ELOIXWrapper( config );
				ix.Login();

				// Set only after Login returns, so a login that throws leaves any earlier
				// connection in place.
				AppEngine.IXWrapperInterface = ix;
			}
		}

		public void Logout()
		{
			if(IgnoreLogout)
			{
				//Do nothing :#
			}
			else
			{
				if(this.HasIXConnection)
				{
					AppEngine.IXWrapperInterface.Logout();  
					AppEngine.IXWrapperInterface = null;
				}
			}
		}
		#endregion
		//+##########################################################################################
		public void Init()
		{
			try
			{
				// Constructs and at once disposes a UserDialog; any exception from that is shown
				// in a message box instead of propagating.
				using(UserDialog dlg = new UserDialog())
				{
				}
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}
	}
}

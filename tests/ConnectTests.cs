/*
 * Exercises the login state held by UIAppEngine. A successful login installs the static
 * AppEngine.IXWrapperInterface, and logout clears it. A rejected login, or a logout while
 * IgnoreLogout is set, must leave the earlier wrapper in place. A third test saves a dynamic
 * assembly plus an assemblies.xml into an Assemblies folder next to the program's directory, then
 * expects Assembly.Load by full name to find the file listed there.
 */
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using ECMCommander.Interfaces;
using ECMCommander.UI;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS;
using Xunit;

namespace Tests
{
	public class ConnectTests
	{
		[Fact]
		public void LoginSetsTheConnectionAndLogoutDropsIt()
		{
			UIAppEngine engine = Session.Login();
			Assert.True(engine.HasIXConnection);
			Assert.Equal("Musterarchiv", AppEngine.IXWrapperInterface.GetArcName());
			engine.Logout();
			Assert.False(engine.HasIXConnection);
		}
	
		[Fact]
		public void AFailedLoginOrIgnoreLogoutKeepsTheEarlierConnection()
		{
			UIAppEngine engine = Session.Login();
			IELOIXWrapper first = AppEngine.IXWrapperInterface;
			// The wrong password must throw. The wrapper is then compared by reference, so a
			// failed attempt may not replace it even with an equal object.
			Assert.ThrowsAny<Exception>(() => engine.Login("Administrator", "falsch", Session.URL, null));
			Assert.Same(first, AppEngine.IXWrapperInterface);

			// IgnoreLogout is static, so it is reset in finally; left set, it would turn every
			// later test's Logout into a no-op.
			UIAppEngine.IgnoreLogout = true;
			try
			{
				engine.Login("Anna Berger", "anna", Session.URL, null);
				engine.Logout();
			}
			finally
			{
				UIAppEngine.IgnoreLogout = false;
			}
			Assert.Same(first, AppEngine.IXWrapperInterface);
			// The kept wrapper still reports the first login's user, so the second login did not
			// take over either.
			Assert.Equal("Administrator", first.CurrentUser.UserName);
		}

		[Fact]
		public void AnUnknownAssemblyIsLoadedFromTheAssembliesList()
		{
			Session.Login();
			// dir is an "Assemblies" folder beside the directory of the UIAppEngine assembly; the
			// whole folder is deleted afterwards, so any earlier content there is lost.
			string dir = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(UIAppEngine).Assembly.Location), "..", "Assemblies"));
			string plugins = Path.Combine(dir, "plugins");
			Directory.CreateDirectory(plugins);
			try
			{
				AssemblyName name = new AssemblyName("ResolverProbe") { Version = new Version(1, 2, 0, 0) };
				AssemblyBuilder builder = AppDomain.CurrentDomain.DefineDynamicAssembly(name, AssemblyBuilderAccess.Save, plugins);
				builder.DefineDynamicModule("ResolverProbe", "ResolverProbe.dll").DefineType("Probe").CreateType();
				builder.Save("ResolverProbe.dll");
				// This must match the builder's name and version and carry a null public key
				// token, since the test expects assemblies.xml to be matched on this exact full
				// name.
				string fullName = "ResolverProbe, Version=1.2.0.0, Culture=neutral, PublicKeyToken=null";
				File.WriteAllText(Path.Combine(dir, "assemblies.xml"),
					"<configuration><assemblyitems><assemblyitem><assemblyname>" + fullName + "</assemblyname>" +
					"<filename>plugins/ResolverProbe.dll</filename></assemblyitem></assemblyitems></configuration>");

				// The probe lies outside the normal probing path, so the load is expected to go
				// through the assemblies.xml entry, whose filename is relative to dir.
				Assembly loaded = Assembly.Load(fullName);
				Assert.Equal(Path.Combine(plugins, "ResolverProbe.dll"), loaded.Location);
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}
	}
}

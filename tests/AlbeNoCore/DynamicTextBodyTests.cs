/*
 * Runs DynamicTextBody inside a real ASP.NET host. The test builds a temporary application folder
 * and copies the needed assemblies into its bin folder. ApplicationHost then creates PageHost in
 * the new application domain, where Evaluate sets up an HttpContext and renders an inline page.
 */
using System;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.Hosting;
using AlbeNo.Core.Dynamics;
using Xunit;

namespace Tests.AlbeNoCore
{
	/// <summary>
	/// The host's part: runs in the ASP.NET application domain with a current request.
	/// </summary>
	public class PageHost : MarshalByRefObject
	{
		public string Evaluate(string vPage)
		{
			// The body evaluates against the current request and application, so both are set
			// before Evaluate.
			HttpContext.Current = new HttpContext(new SimpleWorkerRequest("", "", TextWriter.Null));
			HttpContext.Current.ApplicationInstance = new HttpApplication();
			DynamicTextBody vBody = new DynamicTextBody();
			vBody.SourceScript = vPage;
			return vBody.Evaluate();
		}
	}

	public class DynamicTextBodyTests
	{
		[Fact]
		public void PageRunsInsideAnAspNetApplication()
		{
			string vApp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(Path.Combine(vApp, "bin"));
			// The new application domain loads PageHost from the application's bin folder, so both
			// assemblies are copied there before the host is created.
			foreach (Assembly vAssembly in new[] { typeof(PageHost).Assembly, typeof(DynamicTextBody).Assembly })
				File.Copy(vAssembly.Location, Path.Combine(vApp, "bin", Path.GetFileName(vAssembly.Location)));
			PageHost vHost = (PageHost)ApplicationHost.CreateApplicationHost(typeof(PageHost), "/", vApp);
			Assert.Equal("Sum: 5", vHost.Evaluate("<%@ Page Language=\"C#\" %>Sum: <%= 2 + 3 %>"));
		}
	}
}

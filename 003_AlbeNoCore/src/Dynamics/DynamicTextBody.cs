namespace AlbeNo.Core.Dynamics
{	
	public class DynamicTextBody
	{
		// Internal workings
			protected bool pvIsDirty;
		
		// represents a text type body that is dynamic - it is based on a script
		// that can alter or include other sources to compose it's content
		
		// Source
			private string pvSourceScript;
			
		// Components & State
			private System.Web.HttpContext pvFakeHttpContext;
			private System.Web.HttpRequest pvFakeHttpRequest;
			private System.Web.HttpResponse pvFakeHttpResponse;
			private string pvFakeAspxFN;
			private string pvFakeHtmlFN;

		// Construction
		public DynamicTextBody()
		{}

		// internal workings
		protected static string CompileDynamicText(string vSourceContent, string vWorkingPath)
		{
			// make sure we have a working path
			if (vWorkingPath == "")
			{vWorkingPath = new System.IO.FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).Directory.FullName;}

			string retVal;
			
			// First, generate source and target CM file names
			string thisWorkingAspxFile = AlbeNo.Core.Misc.FileTemping.GenTempFileName(vWorkingPath, "aspx");
			string thisWorkingHtmFile;
			
			// Second, write a data file with the a,spx
			System.IO.TextWriter thisWriter = new System.IO.StreamWriter(thisWorkingAspxFile, false);
			thisWriter.Write(vSourceContent);
			thisWriter.Close();
			
			// Third, generate a fake contexT to evaluate the cm
			thisWorkingHtmFile = AlbeNo.Core.Misc.FileTemping.GenTempFileName(vWorkingPath, "html");
			System.Web.UI.HtmlTextWriter thisWorkingTextWriter = new System.Web.UI.HtmlTextWriter(new System.IO.StreamWriter(thisWorkingHtmFile, false));
			// The query string is empty, so the page sees no parameters apart from those it sets
			// itself.
			System.Web.HttpRequest thisWorkingRequest = new System.Web.HttpRequest(thisWorkingAspxFile, "file://" + thisWorkingAspxFile, "");
			thisWorkingRequest.RequestType = "GET";
			System.Web.HttpResponse thisWorkingResponse = new System.Web.HttpResponse(thisWorkingTextWriter);
			System.Web.HttpContext thisWorkingContext = new System.Web.HttpContext(thisWorkingRequest, thisWorkingResponse);
			// The page engine expects an application instance on the context, and processing can
			// fail without one.
			thisWorkingContext.ApplicationInstance = new System.Web.HttpApplication();
			// The virtual path is the full path without its drive prefix ("C:" on Windows, none
			// elsewhere).
			try
			{
				thisWorkingContext.Handler = System.Web.UI.PageParser.GetCompiledPageInstance(thisWorkingAspxFile.Remove(0, System.IO.Path.GetPathRoot(thisWorkingAspxFile).Length - 1), thisWorkingAspxFile, thisWorkingContext);
				thisWorkingContext.Handler.ProcessRequest(thisWorkingContext);
			}
			catch
			{
				// A page that fails to compile or run leaves neither file behind.
				thisWorkingTextWriter.Close();
				System.IO.File.Delete(thisWorkingAspxFile);
				System.IO.File.Delete(thisWorkingHtmFile);
				throw;
			}
			// The writer must be closed before the file is read back, or buffered output may be
			// missing.
			thisWorkingTextWriter.Close();
			
			// Cleanup the context
			thisWorkingRequest = null;
			thisWorkingResponse = null;
			thisWorkingContext = null;
			
			System.IO.File.Delete(thisWorkingAspxFile);
			thisWorkingAspxFile = "";

			// Fourth, read back the resulting text
			System.IO.TextReader thisReader = new System.IO.StreamReader(thisWorkingHtmFile);
			retVal = thisReader.ReadToEnd();
			thisReader.Close();
			System.IO.File.Delete(thisWorkingHtmFile);
			thisWorkingHtmFile = "";
			return retVal;
		}

		// Public methods to evaluate the document
		public string Evaluate()
		{
			// Each call compiles and runs the page again. IsDirty is never cleared, so it stays
			// true after the first assignment.
			return CompileDynamicText(this.SourceScript, "");
		}
			
		// Properties
			public bool IsDirty
			{
				get{return pvIsDirty;}
			}
		
			public string SourceScript
			{
				get{return pvSourceScript;}
				set
				{
					pvSourceScript = value;
					pvIsDirty = true;
				}
			}

	} // DynamicTextBody

} // namespace AlbeNo.Core.Dynamics

// Stand-in for the DBC database parser server: it reads a DBC file and reports what it finds to a
// registered client through callbacks. Compile-only: the wizard page that parses is never shown.
// Only the members src/ calls.
using System;

namespace DBCHandlerServerAssembly
{
    /// <summary>Return codes of a parse; 0 is success.</summary>
    public enum DsEParseErrorCodes
    {
        DSPCPARSE_ERROR_CRITICAL = 1,
        DSPCPARSE_ERROR_MEMORY = 2,
        DSPCPARSE_ERROR_FILE = 3,
        DSPCPARSE_ERROR_WARNING = 4,
        DSPCPARSE_ERROR_BREAK = 5
    }

    /// <summary>Kind of database object an attribute applies to, as the callbacks pass it.</summary>
    public enum DsEParseTypes
    {
    }

    /// <summary>The client side: receives the parser's callbacks.</summary>
    public interface IParseEvents
    {
    }

    public interface IParse
    {
        void RegisterClient(IParseEvents client);
        void NumRows(string fileName, ref int returnCode);
        void Parse(string fileName, ref int returnCode);
    }

    public interface IExport
    {
    }

    /// <summary>No parser is available here: registering works, reading a file does not.</summary>
    public class DsCDBCHandlerServerParserClass : IParse
    {
        private IParseEvents m_client;

        public void RegisterClient(IParseEvents client)
        {
            m_client = client;
        }

        public void NumRows(string fileName, ref int returnCode)
        {
            throw new NotSupportedException("No DBC parser is available to read " + fileName);
        }

        public void Parse(string fileName, ref int returnCode)
        {
            throw new NotSupportedException("No DBC parser is available to read " + fileName);
        }
    }

    public class DsCDBCHandlerServerExporterClass : IExport
    {
    }
}

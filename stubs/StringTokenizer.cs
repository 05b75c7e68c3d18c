// Stand-in for an outside string tools library: a tokenizer that splits a text at any of the
// given delimiter characters and hands the non-empty tokens out one by one.
namespace StringTools
{
    public class StringTokenizer
    {
        private readonly string[] m_Tokens;
        private int m_Next;

        public StringTokenizer(string text, string delimiters)
        {
            m_Tokens = (text ?? string.Empty).Split((delimiters ?? string.Empty).ToCharArray(),
                System.StringSplitOptions.RemoveEmptyEntries);
        }

        public bool HasMoreTokens
        {
            get { return m_Next < m_Tokens.Length; }
        }

        public string NextToken
        {
            get
            {
                if (!HasMoreTokens) throw new System.InvalidOperationException("No more tokens.");
                return m_Tokens[m_Next++];
            }
        }
    }
}

// src/ also names the tokenizer's own namespace in a using; a marker type makes it resolve.
namespace StringTokenizer { internal class Marker { } }

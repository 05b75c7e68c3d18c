using System.Windows.Forms;
using System.Xml;

namespace BusManagerWrapper
{
    /// <summary>
    /// Looks up the text of the first XML element whose tag matches the given name in a tree view
    /// table. Both lookups run the same query; only the meaning of the argument differs.
    /// </summary>
    public class TreeViewSteps
    { 
        private XmlDocument _xmlDocument; 
        
        public TreeViewSteps()
        {
        }

        /// <summary>
        /// To Initialize the xml to XmlDocument
        /// </summary>
        public void InitXmlDocument()
        {
            _xmlDocument = new XmlDocument();
            // A rooted path without a drive, resolved against the current drive. Load throws if
            // the file is missing or malformed.
            _xmlDocument.Load("\\BusManagerWrapper\\XML\\TreeViewDetails.xml");          
        }

        /// <summary>
        /// To get the Tree View Node string based on respective
        /// inner text value of each tree view node from the 
        /// xmlDocument
        /// </summary>
        /// <param name="sViewName"> Textname of the treenode</param>
        /// <returns>string</returns>
        public string GetTreeViewNodeNames(string sViewName)
        {
            string sTreeViewNode = string.Empty;
            // Without InitXmlDocument every lookup returns empty.
            if (_xmlDocument != null)
            {
                XmlNodeList xmlNodeList;
                // The name is used as a tag name, so only names that are valid XML element names
                // can match; when several match, the first in document order wins.
                xmlNodeList = _xmlDocument.GetElementsByTagName(sViewName);
                if (xmlNodeList.Count >= 1)
                    sTreeViewNode = xmlNodeList[0].InnerText;
            }
           return sTreeViewNode;
        }

        /// <summary>
        /// To get the view name based on the Tree View Node textName.
        /// </summary>
        /// <param name="sTreeNodeName">Treenode name as string</param>
        /// <returns>string</returns>
        public string GetViewNames(string sTreeNodeName)
        {
            string sViewName = string.Empty;
            if (_xmlDocument != null)
            {
                XmlNodeList xmlNodeList;
                xmlNodeList = _xmlDocument.GetElementsByTagName(sTreeNodeName);
                if (xmlNodeList.Count >= 1)
                    sViewName = xmlNodeList[0].InnerText;
            }
          return sViewName;
        }
    }
}

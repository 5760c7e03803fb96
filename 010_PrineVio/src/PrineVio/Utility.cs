/*
 * Recursively blanks an XML subtree depth-first, clearing the node's own value, then its attribute
 * values, then each child's, and can optionally leave attributes named "id" untouched.
 */
using System.Xml;
using System.Windows.Forms;

namespace PrineVio
{
    public class Utility
    {
        #region SVUOTA VALORI ATTRIBUTI XML

        public static void EraseAllValue(XmlNode node, bool ignoreIdInstruments)
        {
            //scansione della lista degli attributi
            if (node == null) return;
            // Element nodes have a null Value, so only nodes that carry text, such as text nodes,
            // are changed here.
            if (node.Value != null) node.Value = "";
            if (node.Attributes != null)
                foreach (XmlAttribute att in node.Attributes)
                {
                    //Colonna "ID_Instrument" non deve essere alterata
                    if (ignoreIdInstruments && att.Name == "id") continue;
                    att.Value = "";
                }
            //scansione della lista dei nodi figli
            if (node.ChildNodes != null)
                foreach (XmlNode child in node.ChildNodes)
                {
                    EraseAllValue(child, ignoreIdInstruments);
                }
        }

        public static void EraseAllValue(XmlNode node)
        {
            // Clears every attribute, including "id".
            EraseAllValue(node, false);
        }

      
        #endregion

    }
}

using System;
using System.Xml;

using Cydarel.Core.License;

namespace Cydarel.Core.Xml
{
    /// <summary>
    /// Summary description for XmlHelper.
    /// </summary>
    public sealed class XmlHelper
    {
        /// <summary>
        /// Every public helper calls this first, so each XML operation runs the licence validation.
        /// </summary>
        private static void GetLicense()
        {
            CydarelLicenseManager.Validate( typeof ( XmlHelper ) );
        }

        /// <summary>
        /// Read attribute from the node selected by xpath expression
        /// </summary>
        /// <param name="xDoc">XmlDocument object</param>
        /// <param name="xpathExpr">XPath Expression</param>
        /// <param name="attributeName">Attribute Name to be read</param>
        /// <returns>Attribute value</returns>
        public static string ReadAttribute( XmlDocument xDoc, string xpathExpr, string attributeName )
        {
            XmlNode node = null;
            // Starts empty, so a missing node or attribute gives an empty string, never null.
            string  ret = "";

            GetLicense();

            node = SelectSingleNode( xDoc, xpathExpr );
            // Attributes is null for node kinds that cannot carry attributes, such as text nodes,
            // so those yield an empty string.
            if ( node != null && node.Attributes != null )
            {
                XmlNode attrib = node.Attributes.GetNamedItem( attributeName );
                if ( attrib != null )
                    ret = attrib.Value;
            }

            return ret;
        }

        /// <summary>
        /// Write attribute to the node in the document
        /// </summary>
        /// <param name="xDoc">XmlDocument object</param>
        /// <param name="parent">Node expected to receive the attribute</param>
        /// <param name="attributeName">Attribute name</param>
        /// <param name="attributeValue">Attribute value</param>
        /// <returns>Modified node</returns>
        public static XmlNode WriteAttribute( XmlDocument xDoc, XmlNode parent, string attributeName, string attributeValue)
        {
            XmlAttribute attrib = null;

            GetLicense();

            // The attribute must be created by the document that owns parent, or SetNamedItem
            // rejects it.
            attrib = xDoc.CreateAttribute( attributeName );
            attrib.Value = attributeValue;
            // An existing attribute with the same name is replaced, not duplicated.
            parent.Attributes.SetNamedItem( attrib );
    
            // Returns the parent itself so calls can be chained.
            return parent;
        }

        /// <summary>
        /// Read element inner text using xpath
        /// </summary>
        /// <param name="xDoc">XmlDocument object</param>
        /// <param name="xpathExpr">XPath expression</param>
        /// <returns>Node inner text</returns>
        public static string ReadValue( XmlDocument xDoc, string xpathExpr )
        {
            XmlNode node = null;
            // Starts empty, so a missing node gives an empty string, never null.
            string  ret = "";
            
            GetLicense();

            node = SelectSingleNode( xDoc, xpathExpr );
            if ( node != null )
                ret = node.InnerText;

            return ret;
        }

        /// <summary>
        /// Create a child node and write its inner text
        /// </summary>
        /// <param name="xDoc">XmlDocument object</param>
        /// <param name="parent">Parent node</param>
        /// <param name="tagName">Node name</param>
        /// <param name="tagValue">Node inner text</param>
        /// <returns>Created node</returns>
        public static XmlNode WriteValue( XmlDocument xDoc, XmlNode parent, string tagName, string tagValue )
        {
            XmlNode node = null;

            GetLicense();

            // Created in no namespace. Under a parent with a default namespace, the new element
            // does not inherit it.
            node = xDoc.CreateNode( "element", tagName, "" );
            // A null value leaves the element empty rather than setting it to an empty text node.
            if ( tagValue != null )
                node.InnerText = tagValue;

            // The node is appended as the last child, so repeated calls add siblings in call
            // order.
            parent.AppendChild( node );

            return node;
        }

        /// <summary>
        /// Create an empty child node
        /// </summary>
        /// <param name="xDoc">XmlDocument object</param>
        /// <param name="parent">Parent node</param>
        /// <param name="tagName">Node name</param>
        /// <returns>Created node</returns>
        public static XmlNode WriteValue( XmlDocument xDoc, XmlNode parent, string tagName )
        {
            return WriteValue( xDoc, parent, tagName, null );
        }

        /// <summary>
        /// Select single node
        /// </summary>
        /// <param name="xDoc">XmlDocument object</param>
        /// <param name="xpathExpr">XPath expression</param>
        /// <returns>Single node if found or null</returns>
        public static XmlNode SelectSingleNode( XmlDocument xDoc, string xpathExpr )
        {
            GetLicense();

            // Returns only the first match in document order, or null when nothing matches.
            return xDoc.SelectSingleNode( xpathExpr );
        }

        /// <summary>
        /// Select nodes
        /// </summary>
        /// <param name="xDoc">XmlDocument object</param>
        /// <param name="xpathExpr">XPath expression</param>
        /// <returns>Collection of nodes</returns>
        public static XmlNodeList SelectNodes( XmlDocument xDoc, string xpathExpr )
        {
            GetLicense();

            // Returns an empty list, not null, when nothing matches.
            return xDoc.SelectNodes( xpathExpr );
        }
    }
}

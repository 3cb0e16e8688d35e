/*
 * Supplies the fixed style values, the logo image and the client-side scripts used when a document
 * is written as framed HTML pages. It also has helpers that turn dotted heading numbers into
 * element ids and index-table rows. The logo is loaded once, in the constructor, from a pics
 * folder next to the assembly. The navigation script depends on the row helpers: their image ids
 * drive its expand and collapse walk. Selecting a page loads the Header, Body and Breadcrump pages
 * named after the converted heading number into the parent frames.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace Siemens.Energy.Printing {
  internal class HTMStyleManager {

    /// <summary>
    /// SiemensLogoFileName is already set here because field initializers run before the
    /// constructor body; changing it later does not reload the image.
    /// </summary>
    internal HTMStyleManager() {
      System.IO.FileInfo fi = new System.IO.FileInfo(this.GetType().Assembly.Location);
      if (! System.IO.File.Exists(fi.Directory.FullName+Path.DirectorySeparatorChar + "pics" + Path.DirectorySeparatorChar+this.SiemensLogoFileName)) {
        // A missing file gives a 1x1 bitmap, so SiemensLogo is not null after construction.
        Bitmap dummybmp = new Bitmap(1,1);
        m_SiemensLogo = dummybmp;
      } else {
        m_SiemensLogo = new Bitmap(fi.Directory.FullName+Path.DirectorySeparatorChar + "pics" + Path.DirectorySeparatorChar+this.SiemensLogoFileName);
      }
    }

    
    public System.Drawing.Image SiemensLogo { get { return m_SiemensLogo; } set {m_SiemensLogo = value;} }
    private System.Drawing.Image m_SiemensLogo;

    /// <summary>
    /// A click in a breadcrumb page calls selectPage in the frame named index, so the tree
    /// highlight changes along with the frames.
    /// </summary>
    public string BreadcrumpSkript {
      get { 
        return "<script>\n"+
               "function selectPage(id) {\n"+
               "  parent.index.selectPage(id);\n"+
               "}\n"+
               "</script>\n";
      }
    }
    /// <summary>
    /// The colour fields are concatenated each time this is read, so colours changed beforehand
    /// show up in the script. showSubChapters and hideSubChapters walk the following rows and stop
    /// at the first one whose image id breaks the sequence id_1, id_2, and so on. For image i1,
    /// rows i1_1 and i1_2 are shown and the walk stops at i2; hiding first collapses open children.
    /// selectFirst selects page "0" if it exists, else "1". selectPage does nothing when the row is
    /// already selected.
    /// </summary>
    public string NavigationTreeSkript {
      get { 
        return "<script>\n"+
               "function showSubChapters(id, node) {\n"+
               "  node.src = \"Opened.gif\";\n"+
               "  var tableRow = node.parentNode.parentNode;\n"+
               "  var i = 1;\n"+
               "  while (tableRow != tableRow.parentNode.lastChild) {\n"+
               "    tableRow = tableRow.nextSibling;\n"+
               "    if (tableRow.firstChild.nextSibling.lastChild.previousSibling.id != id + \"_\" + i) {\n"+
               "      return;\n"+
               "    }\n"+
               "    tableRow.style.display = \"block\";\n"+
               "    i = i + 1;\n"+
               "  }\n"+
               "}\n"+
               "function hideSubChapters(id, node) {\n"+
               "  node.src = \"Closed.gif\";\n"+
               "  var tableRow = node.parentNode.parentNode;\n"+
               "  var i = 1;\n"+
               "  while (tableRow != tableRow.parentNode.lastChild) {\n"+
               "    tableRow = tableRow.nextSibling;\n"+
               "    if (tableRow.firstChild.nextSibling.lastChild.previousSibling.id != id + \"_\" + i) {\n"+
               "      return;"+
               "    }"+
               "    if (tableRow.firstChild.nextSibling.lastChild.previousSibling.nameProp == \"Opened.gif\") {\n"+
               "      hideSubChapters(tableRow.firstChild.nextSibling.lastChild.previousSibling.id, tableRow.firstChild.nextSibling.lastChild.previousSibling);\n"+
               "    }\n"+
               "    tableRow.style.display = \"none\";\n"+
               "    i = i + 1;\n"+
               "  }\n"+
               "}\n"+
               "function clicked(node) {\n"+
               "//        document.getElementById(\"CreateABugToAllowDebuggin\").id != \"CreateABugToAllowDebuggin\";\n"+
               "  if (node.nameProp == \"Closed.gif\") {\n"+
               "    showSubChapters(node.id, node)\n"+
               "  }\n"+
               "  else {\n"+
               "    hideSubChapters(node.id, node)\n"+
               "  }\n"+
               "}\n"+
               "function selectFirst() {\n"+
               "  var page = document.getElementById(\"0\");\n"+
               "  if ( page == null ) {\n"+
               "    selectPage(\"1\");\n"+
               "    return;\n"+
               "  }\n"+
               "  selectPage(\"0\")\n"+
               "}\n"+
               "var currentSelection = null;\n"+
               "function selectPage(id) {\n"+
               "  //      document.getElementById(\"CreateABugToAllowDebuggin\").id != \"CreateABugToAllowDebuggin\";\n"+
               "  var node = document.getElementById(id);\n"+
               "  var page = id;\n"+
               "  if( currentSelection != node.parentNode.parentNode ) {\n"+
               "    FrameHeader=eval(\"parent.header\");\n"+
               "    FrameBody=eval(\"parent.body\");\n"+
               "    Framebreadcrump=eval(\"parent.breadcrump\");\n"+
               "    FrameHeader.location.href = \"Header\"+page+\".HTML\"\n"+
               "    FrameBody.location.href = \"Body\"+page+\".HTML\"\n"+
               "    Framebreadcrump.location.href = \"Breadcrump\"+page+\".HTML\"\n"+
               "    node.parentNode.parentNode.bgColor =\"#FFFFFF\"\n"+
               "    node.parentNode.parentNode.Color =\"" + this.HyperlinkSelectedColor + "\"\n"+
               "    if( currentSelection != null ) {\n"+
               "      currentSelection.bgColor =\"" + this.NavigationBackGroundColor + "\"\n"+
               "      currentSelection.Color =\"" + this.HyperlinkColor + "\"\n"+
               "    }\n"+
               "    currentSelection = node.parentNode.parentNode;\n"+
               "  }\n"+
               "}\n"+
               "</script>\n";
      }
    }
    /// <summary>
    /// Colours are HTML hex strings. Some sizes are strings carrying their own unit or syntax,
    /// others are plain ints.
    /// </summary>
    public string HeaderBackGroundColor = "#BFBFBF";
    public string HeaderHeight = "68pt";
    public string BreadCrumpBackGroundColor = "#FFFFFF";
    public int BreadCrumpHeight = 20;
    public string NavigationBackGroundColor = "#ECECEC";
    public string NavigationWidth = "30%";
    public string BodyBackGroundColor = "#FFFFFF";
    public string HyperlinkColor = "#0000FF";
    public string HyperlinkSelectedColor = "#000040";
    public string DocumentWidth = "*";
    public int TabWidth = 96;
    public int SiemensLogoWidth = 114;
    public int SiemensLogoHeight = 18;
    public string SiemensLogoFileName = "Logo_siemens.png";
    public string StyleSheetFileName = "Siemens.Energy.Printing.css";
    /// <summary>
    /// For example, "2.3.1" gives "2_3_1". Heading links and index rows must both use this mapping,
    /// or selectPage and the tree walk find no matching ids.
    /// </summary>
    public string MakeID(string input) {
      return input.Replace('.','_');
    }
    /// <summary>
    /// Clicking the div calls selectPage with the bare id, for example "2_3", which loads
    /// Body2_3.HTML.
    /// </summary>
    public string CreateHeadingLink(string headingNumber, string title) {
      return "\n<div id=\"" + MakeID(headingNumber) + "\" onclick=\"selectPage(this.id)\">" + title + "</div>\n";
    }
    /// <summary>
    /// Depth is the count of dot-separated parts, so "2.3" is level 2. Levels 1 to 3 get a
    /// clickable Opened.gif with one Offset.gif per extra level. Level 4 gets the plain None.gif.
    /// Deeper headings return an empty string and are left out of the index.
    /// </summary>
    public string CreateRowForHeadingLevelWithChilds(string headingNumber, string title) {
      switch (headingNumber.Split('.').Length) {
      case 1:
        return "<tr class=\"IndexEntry1\"><td></td><td width =\"80px\"><img id=\"i" + MakeID(headingNumber) + "\" onclick=\"clicked(this)\" src=\"Opened.gif\" />&nbsp;" + headingNumber + "</td><td class=\"IndexLink\">" + title + "</td></tr>\n";
      case 2:
        return "<tr class=\"IndexEntryn\"><td></td><td><img src=\"Offset.gif\" /><img id=\"i" + MakeID(headingNumber) + "\" onclick=\"clicked(this)\" src=\"Opened.gif\"  />&nbsp;" + headingNumber + "</td><td class=\"IndexLink\">" + title + "</td></tr>\n";
      case 3:
        return "<tr class=\"IndexEntryn\"><td></td><td><img src=\"Offset.gif\" /><img src=\"Offset.gif\" /><img id=\"i" + MakeID(headingNumber) + "\" onclick=\"clicked(this)\" src=\"Opened.gif\"  />&nbsp;" + headingNumber + "</td><td class=\"IndexLink\">" + title + "</td></tr>\n";
      case 4:
        return "<tr class=\"IndexEntryn\"><td></td><td><img src=\"Offset.gif\" /><img src=\"Offset.gif\" /><img src=\"Offset.gif\" /><img id=\"i" + MakeID(headingNumber) + "\" src=\"None.gif\"  /><div />&nbsp;" + headingNumber + "</td><td class=\"IndexLink\">" + title + "</td></tr>\n";
      default:
        return "";
      }
    }
    /// <summary>
    /// Same layout as the rows above, but every level uses the non-clickable None.gif.
    /// </summary>
    public string CreateRowForHeadingLevelWithoutChilds(string headingNumber, string title) {
      switch (headingNumber.Split('.').Length) {
      case 1:
        string dummy = headingNumber;
        // Heading "0" shows a blank instead of its number.
        if (headingNumber=="0") dummy="&nbsp;";
        return "<tr class=\"IndexEntry1\"><td></td><td width =\"40px\"><img id=\"i" + MakeID(headingNumber) + "\" src=\"None.gif\"  />&nbsp;" + dummy + "</td><td class=\"IndexLink\">" + title + "</td></tr>\n";
      case 2:
        return "<tr class=\"IndexEntryn\"><td></td><td><img src=\"Offset.gif\" /><img id=\"i" + MakeID(headingNumber) + "\" src=\"None.gif\"  />&nbsp;" + headingNumber + "</td><td class=\"IndexLink\">" + title + "</td></tr>\n";
      case 3:
        return "<tr class=\"IndexEntryn\"><td></td><td><img src=\"Offset.gif\" /><img src=\"Offset.gif\" /><img id=\"i" + MakeID(headingNumber) + "\" src=\"None.gif\"  />&nbsp;" + headingNumber + "</td><td class=\"IndexLink\">" + title + "</td></tr>\n";
      case 4:
        return "<tr class=\"IndexEntryn\"><td></td><td><img src=\"Offset.gif\" /><img src=\"Offset.gif\" /><img src=\"Offset.gif\" /><img id=\"i" + MakeID(headingNumber) + "\" src=\"None.gif\"  />&nbsp;" + headingNumber + "</td><td class=\"IndexLink\">" + title + "</td></tr>\n";
      default:
        return "";
      }
    }
  }
}

/*
 * Compares two documents as trees of Element objects and renders each side into a line collection
 * for side-by-side display. The constructor wraps each document in a root Element. Compare then
 * walks both child lists in step, marking every child Equal, Modified or Unique and linking
 * matched pairs through m_Related. FillDifferences uses those marks and links to pad both child
 * lists with CloneAsMissing placeholders. Only after that does a separate ASCIIRenderer render
 * each tree into Lines1 or Lines2, with CompareElements judging single pairs and CalculateEquality
 * scoring near-matching text for it.
 */
using System;
using System.Drawing.Printing;
using System.Collections.Generic;

namespace Siemens.Energy.Printing.CompareDocuments
{
	/// <summary>
	/// Zusammenfassung für Controller.
	/// </summary>
	internal class Controller
	{
		/// <summary>
		/// Both collections are filled only by the constructor, one per document, after the trees
		/// have been compared and padded.
		/// </summary>
		internal LineCollection Lines1 = new LineCollection();
		internal LineCollection Lines2 = new LineCollection();

		public Controller(Document doc1, Document doc2)
		{
			Element root1 = new Element(doc1);
			Element root2 = new Element(doc2);

			// The order matters: FillDifferences reads the CompareResult and m_Related values that
			// Compare sets, and the renderers run last so the inserted placeholders are part of
			// what they draw. The two roots are never compared with each other; matching starts at
			// their children.
			Compare(root1, root2);

			FillDifferences(root1.m_Children, root2.m_Children);

			ASCIIRenderer renderer = new ASCIIRenderer(doc1);
			renderer.Render(root1, Lines1);

			renderer = new ASCIIRenderer(doc2);
			renderer.Render(root2, Lines2);
		}

		#region Compare
		/// <summary>
		/// Matches the children of e1 against those of e2 with two cursors, i and k, and recurses
		/// into every pair it links as Equal or Modified. When the current pair is not Equal, it
		/// searches ahead in both lists for an exact match. A match on only one side makes the
		/// skipped elements on that side Unique. With no match on either side the pair becomes
		/// Modified or both Unique. With matches on both sides the smaller found index wins, and a
		/// tie skips in e2.
		/// </summary>
		private void Compare(Element e1, Element e2)
		{
			int i=0;
			int k=0;
			while(true)
			{
				// Once either list is used up, every remaining child of the other has no partner
				// and is marked Unique.
				if(i==e1.m_Children.Count)
				{
					while(k<e2.m_Children.Count)
					{
						e2.m_Children[k].CompareResult = Element.CompareResults.Unique;
						k++;
					}
					break;
				}
				if(k==e2.m_Children.Count)
				{
					while(i<e1.m_Children.Count)
					{
						e1.m_Children[i].CompareResult = Element.CompareResults.Unique;
						i++;
					}
					break;
				}

				Element.CompareResults result = CompareElements(e1.m_Children[i], e2.m_Children[k]);
				int nextEqual;
				int equalBack1, equalBack2;

				if(result == Element.CompareResults.Equal)
				{
					e1.m_Children[i].CompareResult = Element.CompareResults.Equal;
					e2.m_Children[k].CompareResult = Element.CompareResults.Equal;
					e1.m_Children[i].m_Related = e2.m_Children[k];
					e2.m_Children[k].m_Related = e1.m_Children[i];
					Compare(e1.m_Children[i], e2.m_Children[k]);
					i++;
					k++;
					continue;
				}
				else
				{
					// nextEqual is the index in e2, after k, of the first exact match for e1[i];
					// equalBack1 is the index in e1, after i, of the first exact match for e2[k];
					// -1 means none.
					nextEqual = FindEqual(e1.m_Children[i], e2.m_Children, k+1);
					equalBack1 = FindEqual(e2.m_Children[k], e1.m_Children, i+1);

					if(nextEqual<0 && equalBack1>=0)
					{
						while(i<equalBack1)
						{
							e1.m_Children[i].CompareResult = Element.CompareResults.Unique;
							i++;
						}
						e1.m_Children[i].CompareResult = Element.CompareResults.Equal;
						e2.m_Children[k].CompareResult = Element.CompareResults.Equal;
						e1.m_Children[i].m_Related = e2.m_Children[k];
						e2.m_Children[k].m_Related = e1.m_Children[i];
						Compare(e1.m_Children[i], e2.m_Children[k]);
						i++;
						k++;
						continue;
					}
					else if(equalBack1<0 && nextEqual>=0)
					{
						while(k<nextEqual)
						{
							e2.m_Children[k].CompareResult = Element.CompareResults.Unique;
							k++;
						}
						e1.m_Children[i].CompareResult = Element.CompareResults.Equal;
						e2.m_Children[k].CompareResult = Element.CompareResults.Equal;
						e1.m_Children[i].m_Related = e2.m_Children[k];
						e2.m_Children[k].m_Related = e1.m_Children[i];
						Compare(e1.m_Children[i], e2.m_Children[k]);
						i++;
						k++;
						continue;
					}
					else if(equalBack1<0 && nextEqual<0)
					{
						if(result == Element.CompareResults.Modified)
						{
							e1.m_Children[i].CompareResult = Element.CompareResults.Modified;
							e2.m_Children[k].CompareResult = Element.CompareResults.Modified;
							e1.m_Children[i].m_Related = e2.m_Children[k];
							e2.m_Children[k].m_Related = e1.m_Children[i];
							Compare(e1.m_Children[i], e2.m_Children[k]);
							i++;
							k++;
						}
						else
						{
							e1.m_Children[i].CompareResult = Element.CompareResults.Unique;
							e2.m_Children[k].CompareResult = Element.CompareResults.Unique;
							i++;
							k++;
						}
						continue;
					}
					else if(equalBack1<nextEqual)
					{
						while(i<equalBack1)
						{
							e1.m_Children[i].CompareResult = Element.CompareResults.Unique;
							i++;
						}
						e1.m_Children[i].CompareResult = Element.CompareResults.Equal;
						e2.m_Children[k].CompareResult = Element.CompareResults.Equal;
						e1.m_Children[i].m_Related = e2.m_Children[k];
						e2.m_Children[k].m_Related = e1.m_Children[i];
						Compare(e1.m_Children[i], e2.m_Children[k]);
						i++;
						k++;
					}
					else
					{
						// A tie or a larger equalBack1 skips ahead in e2 instead, marking e2 from
						// k up to nextEqual Unique.
						while(k<nextEqual)
						{
							e2.m_Children[k].CompareResult = Element.CompareResults.Unique;
							k++;
						}
						e1.m_Children[i].CompareResult = Element.CompareResults.Equal;
						e2.m_Children[k].CompareResult = Element.CompareResults.Equal;
						e1.m_Children[i].m_Related = e2.m_Children[k];
						e2.m_Children[k].m_Related = e1.m_Children[i];
						Compare(e1.m_Children[i], e2.m_Children[k]);
						i++;
						k++;
					}
				}
			}
		}

		/// <summary>
		/// Searches linearly from startIndex for the first element that CompareElements rates
		/// Equal, not merely Modified. It returns that index, or -1, also when startIndex is
		/// already at or past the end.
		/// </summary>
		private static int FindEqual(Element elementToFind, List<Element> arrayToSearch, int startIndex)
		{
			while(startIndex<arrayToSearch.Count)
			{
				if(CompareElements(elementToFind, arrayToSearch[startIndex]) == Element.CompareResults.Equal)
					return startIndex;
				startIndex++;
			}
			return -1;
		}
		#endregion

		#region CalculateEquality
		/// <summary>
		/// Scores two strings as the length of their common prefix plus that of their common
		/// suffix, divided by the shorter length. Each count is capped at that length minus one,
		/// and the two may overlap, so the score can exceed 1. Example: "ABCD" and "ABXD" share
		/// prefix "AB" (2) and suffix "D" (1), giving 3/4 = 0.75. With an empty string both loops
		/// are skipped and 0/0 yields NaN, which fails every &gt; 0.5 test.
		/// </summary>
		private static float CalculateEquality(string text1, string text2)
		{
			int numSame = 0;
			while(numSame < Math.Min(text1.Length, text2.Length) - 1)
			{
				if(text1.StartsWith(text2.Substring(0,numSame + 1)))
				{
					//ok
				}
				else
				{
					break;
				}
				numSame++;
			}
			int sum = numSame;
			numSame = 0;
			while(numSame < Math.Min(text1.Length, text2.Length) - 1)
			{
				if(text1.EndsWith(text2.Substring(text2.Length - (numSame + 1),numSame + 1)))
				{
					//ok
				}
				else
				{
					break;
				}
				numSame++;
			}
			sum+=numSame;
			return (float)sum / (float)Math.Min(text1.Length, text2.Length);
		}
		#endregion

		#region CompaireElements
		/// <summary>
		/// Relates two single elements and ignores their children. Differing data types give
		/// Unique, except that Parameter, Parameter1 and Parameter2 count as one family and
		/// TextLine, TextLine1, TextLine2 and TextLineNoBreak as another. Within a type, identical
		/// content is Equal, and types without a case below are Equal as soon as their types agree.
		/// </summary>
		private static Element.CompareResults CompareElements(Element e1, Element e2)
		{
			if(	e1.m_Data.GetDataType() != e2.m_Data.GetDataType() && 
				!(e1.m_Data.GetDataType() == DataType.Parameter && e2.m_Data.GetDataType() == DataType.Parameter1) &&
				!(e1.m_Data.GetDataType() == DataType.Parameter && e2.m_Data.GetDataType() == DataType.Parameter2) &&
				!(e1.m_Data.GetDataType() == DataType.Parameter1 && e2.m_Data.GetDataType() == DataType.Parameter) &&
				!(e1.m_Data.GetDataType() == DataType.Parameter1 && e2.m_Data.GetDataType() == DataType.Parameter2) &&
				!(e1.m_Data.GetDataType() == DataType.Parameter2 && e2.m_Data.GetDataType() == DataType.Parameter) &&
				!(e1.m_Data.GetDataType() == DataType.Parameter2 && e2.m_Data.GetDataType() == DataType.Parameter1) &&

				!(e1.m_Data.GetDataType() == DataType.TextLine && e2.m_Data.GetDataType() == DataType.TextLine1) &&
				!(e1.m_Data.GetDataType() == DataType.TextLine && e2.m_Data.GetDataType() == DataType.TextLine2) &&
				!(e1.m_Data.GetDataType() == DataType.TextLine && e2.m_Data.GetDataType() == DataType.TextLineNoBreak) &&
				!(e1.m_Data.GetDataType() == DataType.TextLine1 && e2.m_Data.GetDataType() == DataType.TextLine) &&
				!(e1.m_Data.GetDataType() == DataType.TextLine1 && e2.m_Data.GetDataType() == DataType.TextLine2) &&
				!(e1.m_Data.GetDataType() == DataType.TextLine1 && e2.m_Data.GetDataType() == DataType.TextLineNoBreak) &&
				!(e1.m_Data.GetDataType() == DataType.TextLine2 && e2.m_Data.GetDataType() == DataType.TextLine) &&
				!(e1.m_Data.GetDataType() == DataType.TextLine2 && e2.m_Data.GetDataType() == DataType.TextLine1) &&
				!(e1.m_Data.GetDataType() == DataType.TextLine2 && e2.m_Data.GetDataType() == DataType.TextLineNoBreak) &&
				!(e1.m_Data.GetDataType() == DataType.TextLineNoBreak && e2.m_Data.GetDataType() == DataType.TextLine) &&
				!(e1.m_Data.GetDataType() == DataType.TextLineNoBreak && e2.m_Data.GetDataType() == DataType.TextLine1) &&
				!(e1.m_Data.GetDataType() == DataType.TextLineNoBreak && e2.m_Data.GetDataType() == DataType.TextLine2))
				return Element.CompareResults.Unique;

			int i,j;

			// The switch looks only at e1's type, so for the two families the casts rely on both
			// sides being stored as the same data class.
			switch(e1.m_Data.GetDataType())
			{
				// Arrays and tables must match exactly in shape and content; any difference makes
				// them Unique, never Modified.
				case DataType.Array:
				{
					DataTypeArray arr1 = e1.m_Data as DataTypeArray;
					DataTypeArray arr2 = e2.m_Data as DataTypeArray;
					if(arr1.Data.GetLength(0)!=arr2.Data.GetLength(0) ||
						arr1.Data.GetLength(1)!=arr2.Data.GetLength(1))
						return Element.CompareResults.Unique;
					for(i=0;i<arr1.Data.GetLength(0);i++)
						for(j=0;j<arr1.Data.GetLength(1);j++)
							if(arr1.Data[i,j] != arr2.Data[i,j])
								return Element.CompareResults.Unique;
				}
					break;
				case DataType.Table:
				{
					DataTypeTable table1 = e1.m_Data as DataTypeTable;
					DataTypeTable table2 = e2.m_Data as DataTypeTable;
					if(table1.Data.Columns.Count!=table2.Data.Columns.Count ||
						table1.Data.Rows.Count!=table2.Data.Rows.Count)
						return Element.CompareResults.Unique;
					// Column headers are compared by their ToString text, and cells by the
					// ToString of each value, column by column.
					for(i=0;i<table1.Data.Columns.Count;i++)
						if(table1.Data.Columns[i].ToString() != table2.Data.Columns[i].ToString())
							return Element.CompareResults.Unique;
					for(i=0;i<table1.Data.Columns.Count;i++)
						for(j=0;j<table1.Data.Rows.Count;j++)
							if(table1.Data.Rows[j][i].ToString() != table2.Data.Rows[j][i].ToString())
								return Element.CompareResults.Unique;
				}
					break;
				case DataType.TextLine:
				case DataType.TextLine1:
				case DataType.TextLine2:
				case DataType.TextLineNoBreak:
					// Differing text is Modified only when CalculateEquality scores above 0.5,
					// otherwise Unique; error lines and headings below follow the same rule.
					if(((DataTypeTextLine)e1.m_Data).Text != ((DataTypeTextLine)e2.m_Data).Text)
					{
						if(CalculateEquality(((DataTypeTextLine)e1.m_Data).Text, ((DataTypeTextLine)e2.m_Data).Text) > 0.5F)
							return Element.CompareResults.Modified;
						return Element.CompareResults.Unique;
					}
					break;
				case DataType.ErrorLine:
					if(((DataTypeErrorLine)e1.m_Data).Text != ((DataTypeErrorLine)e2.m_Data).Text)
					{
						if(CalculateEquality(((DataTypeErrorLine)e1.m_Data).Text, ((DataTypeErrorLine)e2.m_Data).Text) > 0.5F)
							return Element.CompareResults.Modified;
						return Element.CompareResults.Unique;
					}
					break;
				case DataType.Heading:
					if(((DataTypeHeading)e1.m_Data).Text != ((DataTypeHeading)e2.m_Data).Text)
					{
						if(CalculateEquality(((DataTypeHeading)e1.m_Data).Text, ((DataTypeHeading)e2.m_Data).Text) > 0.5F)
							return Element.CompareResults.Modified;
						return Element.CompareResults.Unique;
					}
					break;
				case DataType.Parameter:
				case DataType.Parameter1:
				case DataType.Parameter2:
					// A parameter with the same name but a different value is Modified. With
					// different names the name similarity alone decides, and the values are not
					// consulted.
					if(((DataTypeParameter)e1.m_Data).ParameterText != ((DataTypeParameter)e2.m_Data).ParameterText ||
						((DataTypeParameter)e1.m_Data).ValueText != ((DataTypeParameter)e2.m_Data).ValueText)
					{
						if(((DataTypeParameter)e1.m_Data).ParameterText == ((DataTypeParameter)e2.m_Data).ParameterText)
							return Element.CompareResults.Modified;
						if(CalculateEquality(((DataTypeParameter)e1.m_Data).ParameterText, ((DataTypeParameter)e2.m_Data).ParameterText) > 0.5F)
							return Element.CompareResults.Modified;
						return Element.CompareResults.Unique;
					}
					break;
				case DataType.TreeNode:
					// A tree node whose text matches but whose Expanded state differs is Modified;
					// otherwise text similarity decides.
					if(((DataTypeTreeNode)e1.m_Data).Text != ((DataTypeTreeNode)e2.m_Data).Text ||
						((DataTypeTreeNode)e1.m_Data).Expanded != ((DataTypeTreeNode)e2.m_Data).Expanded)
					{
						if(((DataTypeTreeNode)e1.m_Data).Text == ((DataTypeTreeNode)e2.m_Data).Text)
							return Element.CompareResults.Modified;
						if(CalculateEquality(((DataTypeTreeNode)e1.m_Data).Text, ((DataTypeTreeNode)e2.m_Data).Text) > 0.5F)
							return Element.CompareResults.Modified;
						return Element.CompareResults.Unique;
					}
					break;
				case DataType.Line:
					// Lines are compared only by width, and a width change is always Modified.
					if(((DataTypeLine)e1.m_Data).Width != ((DataTypeLine)e2.m_Data).Width)
						return Element.CompareResults.Modified;
					break;
			}
			return Element.CompareResults.Equal;
		}
		#endregion

		#region FillDifferences
		/// <summary>
		/// Aligns two child lists in place so that index i of one faces index i of the other.
		/// Elements without a partner get a CloneAsMissing placeholder, inserted or appended on the
		/// other side, and recursion goes only into pairs linked through m_Related. The loop bound
		/// is re-read on each pass because both lists grow while it runs. Pairs that match none of
		/// the cases are left as they are.
		/// </summary>
		private void FillDifferences(List<Element> array1, List<Element> array2)
		{
			for(int i=0;i<Math.Max(array1.Count,array2.Count);i++)
			{
				if(array1.Count<=i)
					//1 hat nicht genug Elemente
					array1.Add(array2[i].CloneAsMissing());
				else if(array2.Count<=i)
					//2 hat nicht genug Elemente
					array2.Add(array1[i].CloneAsMissing());
				else if(array1[i].m_Related==array2[i])
				{
					//Die beiden Zweige wurden für gleich befunden -> in die Kinder abtauchen
					FillDifferences(array1[i].m_Children, array2[i].m_Children);
				}
				else if(array1[i].CompareResult == Element.CompareResults.Unique &&
					array2[i].CompareResult == Element.CompareResults.Unique)
				{
					//Die beiden Zweige wurden als nicht gleich befunden 
					//-> da und dort einfügen
					array1.Insert(i,array2[i].CloneAsMissing());
					// Trace with array1 [A] and array2 [B], both Unique: the first insert gives
					// [B', A]; after i++ array1[i] is A again, so array2 becomes [B, A'], facing
					// B' with B and A with A'.
					i++;
					array2.Insert(i,array1[i].CloneAsMissing());
				}
				else if(array1[i].CompareResult == Element.CompareResults.Unique &&
					array2[i].CompareResult == Element.CompareResults.Equal)
				{
					//Markierter Block ohne Vergleich in 2 einfügen
					array2.Insert(i,array1[i].CloneAsMissing());
				}
				else if(array1[i].CompareResult == Element.CompareResults.Equal &&
					array2[i].CompareResult == Element.CompareResults.Unique)
				{
					//Markierter Block ohne Vergleich in 1 einfügen
					array1.Insert(i,array2[i].CloneAsMissing());
				}
			}
		}
		#endregion
	}
}

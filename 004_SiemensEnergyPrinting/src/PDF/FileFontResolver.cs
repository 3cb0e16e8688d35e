using System;
using System.Diagnostics;
using System.IO;

using PdfSharp.Fonts;

namespace Siemens.Energy.Printing.PDF
{
	/// <summary>
	/// Gives PDFsharp the font files of a Linux machine: the file fontconfig matches to a face;
	/// without fc-match a family is looked up by its file name
	/// (spaces left out, "Arial Bold" = Arial-Bold.ttf); a family that is not installed is drawn
	/// with DejaVu Sans or Liberation Sans, or else with the first font file found.
	/// </summary>
	internal class FileFontResolver : IFontResolver
	{
		static readonly string[] FontFolders = { "/usr/share/fonts", "/usr/local/share/fonts" };
		static readonly string[] FallbackFamilies = { "DejaVuSans", "LiberationSans" };
		static bool s_Registered;

		/// <summary>
		/// Installs the resolver once, and only where PDFsharp has no fonts of its own (not on
		/// Windows) and no other resolver is set.
		/// </summary>
		internal static void Register()
		{
			lock (FontFolders)
			{
				if (s_Registered || Environment.OSVersion.Platform != PlatformID.Unix || GlobalFontSettings.FontResolver != null)
					return;
				GlobalFontSettings.FontResolver = new FileFontResolver();
				s_Registered = true;
			}
		}

		public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
		{
			string matched = MatchFace(familyName, isBold, isItalic);
			if (matched != null)
				return new FontResolverInfo(matched);
			string[] families = { familyName.Replace(" ", ""), FallbackFamilies[0], FallbackFamilies[1] };
			foreach (string family in families)
			{
				string file = FindFace(family, isBold, isItalic);
				if (file != null)
					return new FontResolverInfo(file);
				// A regular face stands in for the styled one: PDFsharp simulates bold and italic.
				file = FindFace(family, false, false);
				if (file != null)
					return new FontResolverInfo(file, isBold, isItalic);
			}
			string first = FirstFontFile();
			return first == null ? null : new FontResolverInfo(first, isBold, isItalic);
		}

		public byte[] GetFont(string faceName)
		{
			return File.ReadAllBytes(faceName);
		}

		/// <summary>
		/// The file fontconfig matches to the face, as libgdiplus does where the layout measures
		/// the text, so drawn text fits its measured box; null where fc-match can't be run.
		/// </summary>
		static string MatchFace(string family, bool isBold, bool isItalic)
		{
			ProcessStartInfo info = new ProcessStartInfo("fc-match", "-f %{file} \"" + family + (isBold ? ":bold" : "") + (isItalic ? ":italic" : "") + "\"");
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			try
			{
				using (Process process = Process.Start(info))
				{
					string file = process.StandardOutput.ReadToEnd();
					process.WaitForExit();
					return File.Exists(file) ? file : null;
				}
			}
			catch (System.ComponentModel.Win32Exception)
			{
				return null;
			}
		}

		static string FindFace(string family, bool isBold, bool isItalic)
		{
			string[] suffixes;
			if (isBold && isItalic)
				suffixes = new string[] { "-BoldItalic", "-BoldOblique" };
			else if (isBold)
				suffixes = new string[] { "-Bold" };
			else if (isItalic)
				suffixes = new string[] { "-Italic", "-Oblique" };
			else
				suffixes = new string[] { "", "-Regular", "-Book" };
			foreach (string folder in FontFolders)
			{
				if (!Directory.Exists(folder))
					continue;
				foreach (string suffix in suffixes)
				{
					string[] files = Directory.GetFiles(folder, family + suffix + ".ttf", SearchOption.AllDirectories);
					if (files.Length > 0)
						return files[0];
				}
			}
			return null;
		}

		static string FirstFontFile()
		{
			foreach (string folder in FontFolders)
			{
				if (!Directory.Exists(folder))
					continue;
				string[] files = Directory.GetFiles(folder, "*.ttf", SearchOption.AllDirectories);
				if (files.Length > 0)
					return files[0];
			}
			return null;
		}
	}
}

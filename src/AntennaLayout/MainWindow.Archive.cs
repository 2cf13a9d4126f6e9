/*
 * Saves and loads designs as password-protected zip archives. BuildXml turns the export tab's
 * labels, numeric inputs and checkbox into one XML element. CreateArchive zips a directory into a
 * target file. OpenArchive runs the reverse path: it extracts a chosen archive into a hidden
 * temporary directory under the application base, then loads settings and design state from it in
 * a fixed order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Xml.Linq;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;

namespace AntennaLayout
{
	public sealed partial class MainWindow : Window
	{
		/// <summary>
		/// Writes through the ref parameter only when the export tab is enabled; otherwise the
		/// caller's element is left exactly as passed in.
		/// </summary>
		private void BuildXml(ref XElement e)
		{
			if (ExportTab.IsEnabled)
			{
				ref XElement reference = ref e;
				XName name = StringResolver.Resolve(1491302541);
				// Holds 38 child elements in a fixed order, each named by a resolved string and
				// filled from one control's Text or Value.
				object[] obj = new object[38]
				{
					new XElement(StringResolver.Resolve(1491299995), FirstValueLabel.Text),
					new XElement(StringResolver.Resolve(1491299983), InfoLabelTwo.Text),
					new XElement(StringResolver.Resolve(1491299971), InfoLabelThree.Text),
					new XElement(StringResolver.Resolve(1491300023), FourthValueLabel.Text),
					new XElement(StringResolver.Resolve(1491300011), CountInput1.Value),
					new XElement(StringResolver.Resolve(1491300308), CountInput2.Value),
					new XElement(StringResolver.Resolve(1491300063), CountInput7.Value),
					new XElement(StringResolver.Resolve(1491300051), CountInput8.Value),
					new XElement(StringResolver.Resolve(1491299881), CountInput9.Value),
					new XElement(StringResolver.Resolve(1491299933), InfoLabelFive.Text),
					new XElement(StringResolver.Resolve(1491299962), IntegerInputTwentyOne.Value),
					new XElement(StringResolver.Resolve(1491299950), IntegerInputTwentyTwo.Value),
					new XElement(StringResolver.Resolve(1491299938), IntegerInputTwentySix.Value),
					new XElement(StringResolver.Resolve(1491300296), CountInput3.Text),
					new XElement(StringResolver.Resolve(1491300348), CountInput4.Value),
					new XElement(StringResolver.Resolve(1491300336), CountInput5.Value),
					new XElement(StringResolver.Resolve(1491300185), CountInput6.Value),
					new XElement(StringResolver.Resolve(1491300145), IntegerInputSeven.Value),
					new XElement(StringResolver.Resolve(1491300133), IntegerInputEight.Value),
					new XElement(StringResolver.Resolve(1491299893), IntegerInputNine.Value),
					new XElement(StringResolver.Resolve(1491300246), LabelTwelve.Text.Replace(StringResolver.Resolve(1491302528), string.Empty)),
					new XElement(StringResolver.Resolve(1491300039), FirstLabel.Text),
					new XElement(StringResolver.Resolve(1491300090), HeightLabel.Text),
					new XElement(StringResolver.Resolve(1491300073), DepthLabel.Text),
					new XElement(StringResolver.Resolve(1491299868), FourthLabel.Text),
					new XElement(StringResolver.Resolve(1491299859), IntegerInputOne.Value),
					new XElement(StringResolver.Resolve(1491300232), IntegerInputTwo.Value),
					new XElement(StringResolver.Resolve(1491300287), IntegerInputThree.Value),
					new XElement(StringResolver.Resolve(1491300274), IntegerInputFour.Value),
					new XElement(StringResolver.Resolve(1491300257), IntegerInputFive.Value),
					new XElement(StringResolver.Resolve(1491300173), IntegerInputSix.Value),
					new XElement(StringResolver.Resolve(1491299846), IntegerInputTen.Value),
					new XElement(StringResolver.Resolve(1491299910), InfoLabelSix.Text),
					new XElement(StringResolver.Resolve(1491299920), CountInput10.Value),
					new XElement(StringResolver.Resolve(1491300324), IntegerInputTwentyThree.Value),
					new XElement(StringResolver.Resolve(1491300119), IntegerInputTwentyFour.Value),
					new XElement(StringResolver.Resolve(1491300102), IntegerInputTwentyFive.Value),
					new XElement(StringResolver.Resolve(1491302584), ConfirmCheckBox.IsChecked == true ? 1 : 0)
				};
				reference = new XElement(name, obj);
			}
		}

		/// <summary>
		/// Parameter e is the source directory and d is the zip file to write. Any existing file at
		/// d is deleted first, so the archive is rebuilt from scratch rather than added to.
		/// </summary>
		private void CreateArchive(string e, string d)
		{
			if (File.Exists(d))
			{
				File.Delete(d);
			}
			FastZip fastZip = new FastZip();
			fastZip.Password = StringResolver.Resolve(1491302568);
			// Passing false for recurse zips only the files directly in e, not its subdirectories,
			// and the empty filter applies no file-name filtering.
			fastZip.CreateZip(d, e, false, string.Empty);
		}

		private void OpenArchive(object e, RoutedEventArgs args)
		{
			try
			{
				// Stops when ConfirmSave returns false, so nothing is opened or changed.
				if (!ConfirmSave())
				{
					return;
				}
				string text = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
				OpenFileDialog openFileDialog = new OpenFileDialog();
				openFileDialog.Filter = StringResolver.Resolve(1491296963);
				bool? flag = openFileDialog.ShowDialog();
				// A cancelled dialog gives false and a closed one null; both skip loading, as does
				// a path that no longer exists.
				if (flag == true && File.Exists(openFileDialog.FileName))
				{
					// Replaces the application base path with the directory returned by
					// CreateHiddenTempDirectory, which is then both the extraction target and the
					// source for every load step below.
					text = CreateHiddenTempDirectory(text);
					new FastZip
					{
						// Uses the same resolved password as CreateArchive, so files written by
						// this window can be read back.
						Password = StringResolver.Resolve(1491302568)
					}.ExtractZip(openFileDialog.FileName, text, string.Empty);
					LoadProjectSettings(text);
					Dictionary<string, Dictionary<string, bool>> tabStates = null;
					bool? zu = null;
					double? zv = null;
					double? zw = null;
					Dictionary<string, object> settings = null;
					Dictionary<string, bool> switches = null;
					Dictionary<string, string> texts = null;
					// LoadDesignSnapshot fills these locals through ref. LoadDesign consumes them
					// next, and BuildDetailsPanel uses tabStates, so the snapshot call must come
					// first.
					LoadDesignSnapshot(text, ref tabStates, ref zu, ref zv, ref zw, ref settings, ref switches, ref texts);
					LoadDesign(text, zu, zv, zw, settings, switches, texts);
					// The file path and window title are set only after the loads finish without
					// throwing.
					currentFilePath = openFileDialog.FileName;
					BuildDetailsPanel(tabStates);
					Title = DesignState.LookupResource(StringResolver.Resolve(1491296629)) + StringResolver.Resolve(1491296797) + openFileDialog.SafeFileName;
					// Cleared last, so the freshly loaded design starts out unmodified.
					DesignState.IsModified = false;
				}
			}
			catch (Exception)
			{
				// Any exception from the dialog, extraction or loading ends here and shows a modal
				// message owned by this window.
				new TextViewerWindow(DesignState.LookupResource(StringResolver.Resolve(1491302606)))
				{
					Owner = this
				}.ShowDialog();
			}
		}
	}
}

/*
 * Wires this window's, the tab control's, the buttons' and the design canvas's events to this
 * window's handler methods, all inside ConnectEvents. Each handler is attached with +=, so calling
 * ConnectEvents twice would attach every handler again, and it would then run twice per event.
 * Many controls share one handler: four buttons save settings, and twenty-six numeric inputs all
 * report to OnSelectionChanged.
 */
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;

namespace AntennaLayout
{
	public sealed partial class MainWindow : Window
	{
		/// <summary>
		/// Must run after InitializeComponent has set the named control fields, or the first += on
		/// a null field throws NullReferenceException.
		/// </summary>
		private void ConnectEvents()
		{
			// KeyDown is a bubbling routed event, so keys pressed in any focused child reach this
			// handler unless the child marks them handled.
			this.KeyDown += this.UndoLastChange;
			// Closing fires before the window closes, and its CancelEventArgs lets the handler
			// keep the window open.
			this.Closing += this.ConfirmClose;
			this.Loaded += this.OnWindowLoaded;
			this.SizeChanged += this.ResizeCanvas;

			// SelectionChanged bubbles, so selection changes in lists or combo boxes inside the
			// tabs can also reach this handler unless they are marked handled.
			this.MainTabs.SelectionChanged += this.OnTabSelectionChanged;
			// The four buttons share one handler, which can tell them apart only through its
			// sender argument.
			this.ButtonOne.Click += this.OnSaveSettingsClicked;
			this.ButtonTwo.Click += this.OnSaveSettingsClicked;
			this.ButtonThree.Click += this.OnSaveSettingsClicked;
			this.ButtonFour.Click += this.OnSaveSettingsClicked;

			this.DesignCanvas.LostFocus += this.ToggleDrawMode;
			this.DesignCanvas.MouseMove += this.UpdateSelectionRectangle;
			this.DesignCanvas.MouseLeftButtonDown += this.HandleSelectionDrag;
			this.DesignCanvas.MouseRightButtonDown += this.ClearSelectionRectangle;
			// PreviewMouseWheel tunnels, so the zoom handler sees the wheel before elements on the
			// canvas do; marking the event handled there also stops the bubbling MouseWheel.
			this.DesignCanvas.PreviewMouseWheel += this.HandleZoom;

			// A change in any one of these inputs runs OnSelectionChanged once.
			this.IntegerInputOne.ValueChanged += this.OnSelectionChanged;
			this.IntegerInputTwo.ValueChanged += this.OnSelectionChanged;
			this.IntegerInputThree.ValueChanged += this.OnSelectionChanged;
			this.IntegerInputFour.ValueChanged += this.OnSelectionChanged;
			this.IntegerInputFive.ValueChanged += this.OnSelectionChanged;
			this.IntegerInputSix.ValueChanged += this.OnSelectionChanged;
			this.IntegerInputSeven.ValueChanged += this.OnSelectionChanged;
			this.IntegerInputEight.ValueChanged += this.OnSelectionChanged;
			this.IntegerInputNine.ValueChanged += this.OnSelectionChanged;
			this.IntegerInputTen.ValueChanged += this.OnSelectionChanged;

			this.CountInput1.ValueChanged += this.OnSelectionChanged;
			this.CountInput2.ValueChanged += this.OnSelectionChanged;
			this.CountInput3.ValueChanged += this.OnSelectionChanged;
			this.CountInput4.ValueChanged += this.OnSelectionChanged;
			this.CountInput5.ValueChanged += this.OnSelectionChanged;
			this.CountInput6.ValueChanged += this.OnSelectionChanged;
			this.CountInput7.ValueChanged += this.OnSelectionChanged;
			this.CountInput8.ValueChanged += this.OnSelectionChanged;
			this.CountInput9.ValueChanged += this.OnSelectionChanged;
			this.CountInput10.ValueChanged += this.OnSelectionChanged;

			this.IntegerInputTwentyOne.ValueChanged += this.OnSelectionChanged;
			this.IntegerInputTwentyTwo.ValueChanged += this.OnSelectionChanged;
			this.IntegerInputTwentyThree.ValueChanged += this.OnSelectionChanged;
			this.IntegerInputTwentyFour.ValueChanged += this.OnSelectionChanged;
			this.IntegerInputTwentyFive.ValueChanged += this.OnSelectionChanged;
			this.IntegerInputTwentySix.ValueChanged += this.OnSelectionChanged;

			this.AddAreaButton.Click += this.ResetLayout;
			// ClearMicCountButton and ButtonFive both run ToggleAreaHighlight.
			this.ClearMicCountButton.Click += this.ToggleAreaHighlight;
			this.ApplyButton.Click += this.ApplyMicCounts;
			this.ApplyMicCountButton.Click += this.RunLayoutCheck;
			this.ButtonFive.Click += this.ToggleAreaHighlight;
			this.ButtonSix.Click += this.OnValidateClick;
			// Click fires on user clicks but not when IsChecked is set from code.
			this.ConfirmCheckBox.Click += this.OnLanguageToggled;
			this.ButtonSeven.Click += this.OnSaveClick;
			this.ButtonEight.Click += this.OnPrintClick;
		}
	}
}

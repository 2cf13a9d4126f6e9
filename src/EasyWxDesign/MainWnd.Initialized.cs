/*
 * Attaches every event handler the main window uses once the window has been initialized, so the
 * markup itself needs no handler names. Window-level events, tab changes, canvas mouse and focus
 * input, save buttons and many value inputs are all routed to their handlers here. Several
 * controls share one handler.
 */
using System;
using System.Drawing.Imaging;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;


namespace EasyWxDesign
{
    /// <summary>
    /// MainWnd.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWnd : Window
    {
        protected override void OnInitialized(EventArgs e)
        {
            // The base call raises the Initialized event before any of these subscriptions are
            // added.
            base.OnInitialized(e);

            KeyDown += Window_KeyDown;
            Closing += Window_Closing;
            // Loaded fires after initialization, so subscribing here still catches the first load.
            Loaded += Window_Loaded;
            SizeChanged += Window_SizeChanged;

            tabControl.SelectionChanged += tabControl_SelectionChanged;

            // All four save buttons share one handler, which receives the clicked button as its
            // sender.
            btnSaveAreaEntry.Click += btnSaveMsg_Click;
            btnSaveMic.Click += btnSaveMsg_Click;
            btnSaveAntenna.Click += btnSaveMsg_Click;
            btnSaveReport.Click += btnSaveMsg_Click;

            // Focus, movement, button and wheel input on the canvas are each routed to their own
            // handler.
            canvasArea.LostFocus += canvasArea_LostFocus;
            canvasArea.MouseMove += canvasArea_MouseMove;
            canvasArea.MouseLeftButtonDown += canvasArea_MouseLeftButtonDown;
            canvasArea.MouseRightButtonDown += canvasArea_MouseRightButtonDown;
            // PreviewMouseWheel is the tunnelling event, so the handler sees the wheel before
            // child elements or scrolling can handle it.
            canvasArea.PreviewMouseWheel += canvasArea_PreviewMouseWheel;

            // Each of these inputs reports through one shared handler, so a new input needs its
            // own line here or its changes go unhandled.
            txtST200A.ValueChanged += txt_ValueChanged;
            txtST400A.ValueChanged += txt_ValueChanged;
            txtST210A.ValueChanged += txt_ValueChanged;
            txtST250A.ValueChanged += txt_ValueChanged;
            txtST510A.ValueChanged += txt_ValueChanged;
            txtSM405A.ValueChanged += txt_ValueChanged;
            txtSZ200A.ValueChanged += txt_ValueChanged;
            txtST200.ValueChanged += txt_ValueChanged;
            txtST400.ValueChanged += txt_ValueChanged;
            txtST210.ValueChanged += txt_ValueChanged;
            txtST250.ValueChanged += txt_ValueChanged;
            txtST510.ValueChanged += txt_ValueChanged;
            txtSM405.ValueChanged += txt_ValueChanged;
            txtSZ200.ValueChanged += txt_ValueChanged;
            txtSA001.ValueChanged += txt_ValueChanged;
            txtSP104.ValueChanged += txt_ValueChanged;
            txtSP104R1.ValueChanged += txt_ValueChanged;
            txtST100.ValueChanged += txt_ValueChanged;
            txtST300.ValueChanged += txt_ValueChanged;
            txtST210SR152.ValueChanged += txt_ValueChanged;
            txtST250SR152.ValueChanged += txt_ValueChanged;
            txtST510SR152.ValueChanged += txt_ValueChanged;
            txtSZ100.ValueChanged += txt_ValueChanged;

            btnComplete.Click += btnComplete_Click;
            btnShowHideCoverArea.Click += btnShowHideCoverArea_Click;
            btnInputComplete.Click += btnInputComplete_Click;
            btnAnalysis.Click += btnAnalysis_Click;
            // This second show/hide button reuses the handler of the first.
            btnShowHideCoverArea1.Click += btnShowHideCoverArea_Click;
            btnAntennaOK.Click += btnAntennaOK_Click;
            btnCalculation.Click += btnCalculation_Click;
            btnPrint.Click += btnPrint_Click;
        }
    }
}

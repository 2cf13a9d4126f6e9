/*
 * Code-behind for the main window. It switches between four tab panels, loads a background onto
 * the drawing canvas (a PDF, a raster image, or none), and resets the screen when a new background
 * is chosen. The two background menu handlers share one sequence: Init clears every field, the
 * handler stores the new image choice, CanvasBackgroundInit reads those fields to pick a loader
 * and rebuild the area list, then navigation moves to tab 0 and disables the later tabs.
 * _isPrjStart and _isImportPrj together decide what tab 0 shows. Init must run before the image
 * fields are assigned, because it resets them.
 */
#region
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Controls;
using System;
using System.Windows.Documents;
using System.Drawing;
using IntegerUpDown = Xceed.Wpf.Toolkit.IntegerUpDown;
using Image = System.Windows.Controls.Image;
using Path = System.IO.Path;
using Size = System.Windows.Size;
using PdfSharp.Pdf.IO;
using PdfSharp.Pdf;
using PdfSharp.Drawing;

#endregion

namespace EasyWxDesign
{
    /// <summary>
    /// メインウィンドウ
    /// </summary>
    public partial class MainWnd : Window
    {
        #region フィールド
        /// <summary>プロジェクト起動状態か</summary>
        private bool _isPrjStart;
        /// <summary>インポートしたプロジェクトファイルかどうか</summary>
        private bool _isImportPrj;
        /// <summary>インポートしたプロジェクトファイル名(ファイル名のみ)</summary>
        private string _prjFileName;
        /// <summary>背景画像を持たないか</summary>
        private bool _isNotImage;
        /// <summary>インポートした背景画像のファイルパス(フルパス)</summary>
        private string _imageFileName;
        /// <summary>インポートした背景画像のファイル名(ファイル名のみ)</summary>
        private string _imageSafeFileName;
        /// <summary>背景画像のフィルターインデックス</summary>
        private int _filterIndex;
        /// <summary>前回の座標保存（ロケーション）</summary>
        private System.Nullable<System.Windows.Point> _pointPrev = null;
        /// <summary>ロケーション移動時のカバーエリア表現用の赤枠</summary>
        private System.Windows.Shapes.Rectangle _recTemp = null;
        /// <summary>アンテナ配置時に1つでも選択されたか</summary>
        private bool _isSelected;
        /// <summary>アンテナタブのマイクの人数入力を共有</summary>
        private List<IntegerUpDown> _listInputMic;
        /// <summary>システム使用数格納辞書 KEY:型番 Value:数 </summary>
        private Dictionary<string, double> _dicSysAmount;
        /// <summary>描画されたエリアリスト</summary>
        private List<ContentControl> _areaList;
        /// <summary>最大数のエリアID</summary>
        private int _maxAreaID;
        private bool _hasSR200A;
        private bool _hasSR200;
        private bool _hasSR100OrSR152;
        private bool _hasSR100;
        private bool _hasSR152;
        /// <summary>カバーエリアを表示中か</summary>
        public static bool _IsShowAreaCoverage;
        #endregion

        #region プロパティ
        /// <summary>
        /// 描画モードがSetting(設定画面から起動した場合はTrue)
        /// </summary>
        public bool IsSettingMode { get; set; }
        /// <summary>
        /// 設定されているエリアリストを返す
        /// </summary>
        public List<ContentControl> AreaList
        {
            // The getter hands out the same list instance that is stored in _areaList, not a copy.
            // Init sets the field to null and CanvasBackgroundInit rebuilds it, so a reader
            // between those two calls gets null.
            get
            {
                return _areaList;
            }
            set
            {
                _areaList = value;
            }
        }
        #endregion

        #region 定数
        /// <summary>表示比率初期化値</summary>
        private double _scaleRate = 1.0d;
        /// <summary>
        /// Fixed 22-unit row height, kept as a GridLength so it can be assigned directly to a row
        /// definition.
        /// </summary>
        private GridLength _heightReport = new GridLength(22);
        /// <summary>アンテナアイコンの幅</summary>
        private const int ANTENNA_ICON_WIDTH = 10;
        /// <summary>フォントサイズ</summary>
        private const int FONT_SIZE = 14;
        /// <summary>ratio最大値</summary>
        private const double DLIM_MAX = 40;
        /// <summary>ratio最大値</summary>
        private const double DLIM_MAX_EN = 131;
        /// <summary>初期化のウィドウサイズW</summary>
        private const double WINDOW_WIDTH = 1080;
        /// <summary>初期化のウィドウサイズH</summary>
        private const double WINDOW_HEIGHT = 768;
        /// <summary>titleの文字修飾用</summary>
        private const string TITLE_SPACE = "        ";
        /// <summary>ZIPファイルのパスワード</summary>
        private const string ZIP_PASSWORD = @"ZIP_PASSWORD_PLACEHOLDER";
        /// <summary>プロジェクトファイルのフィルター</summary>
        private const string PRJ_FILTER = "EasyWxDesign Project|*.ewdp";
        /// <summary>現在のシステムログファイル名</summary>
        private const string DATA_FILE = @"\data";
        /// <summary>システム設定ファイル名</summary>
        private const string SETTING_FILE = @"\setting";
        /// <summary>背景ファイル名</summary>
        private const string IMAGE_FILE = @"\image";
        /// <summary>背景ファイル名</summary>
        private const string IMAGE_SAFE_FILE = @"image";
        /// <summary>レイアウトファイル名</summary>
        private const string MAPPING_FILE = @"\mapping";
        /// <summary>アンテナファイル名</summary>
        private const string ANTENNA_FILE = @"\antenna";
        /// <summary>マイクファイル名</summary>
        private const string MIC_FILE = @"\mic";
        /// <summary>データルートエレメント名</summary>
        private const string XE_DATA = @"Data";
        /// <summary>設定ルートエレメント名</summary>
        private const string XE_SETTING = @"Setting";
        /// <summary>横倍率</summary>
        private const string XE_SCALE = @"Scale";
        /// <summary>マップ情報</summary>
        private const string XE_PARAMS = @"Params";

        /// <summary>設定ファイルウィンドウサイズ横</summary>
        private const string XE_WINDOW_WIDTH = @"WindowWidth";
        /// <summary>設定ファイルウィンドウサイズ高さ</summary>
        private const string XE_WINDOW_HEIGHT = @"WindowHeight";

        /// <summary>システム設定 送信出力Low</summary>
        private const string XE_PTX_LOW = @"PtxLow";
        /// <summary>システム設定 送信出力Middle</summary>
        private const string XE_PTX_MIDDLE = @"PtxMiddle";
        /// <summary>システム設定 送信出力Low</summary>
        private const string XE_PTX_LOW_EN = @"PtxLowEN";
        /// <summary>システム設定 送信出力Middle</summary>
        private const string XE_PTX_MIDDLE_EN = @"PtxMiddleEN";
        /// <summary>システム設定 送信出力High</summary>
        private const string XE_PTX_HIGH = @"PtxHigh";
        /// <summary>システム設定 送信出力Max</summary>
        private const string XE_PTX_MAX = @"PtxMax";
        /// <summary>システム設定 DU比 -2</summary>
        private const string XE_PTX_MINUS_TWO = @"PtxMinusTwo";
        /// <summary>システム設定 DU比 -1</summary>
        private const string XE_PTX_MINUS_ONE = @"PtxMinusOne";
        /// <summary>システム設定 DU比 0</summary>
        private const string XE_PTX_ZERO = @"PtxZero";
        /// <summary>システム設定 DU比 +1</summary>
        private const string XE_PTX_ONE = @"PtxOne";
        /// <summary>システム設定 DU比 +2</summary>
        private const string XE_PTX_TWO = @"PtxTwo";

        /// <summary>システム設定 DU比 Low</summary>
        private const string XE_DLIM_LOW = @"DlimLow";
        /// <summary>システム設定 DU比 Middle</summary>
        private const string XE_DLIM_MIDDLE = @"DlimMiddle";
        /// <summary>システム設定 DU比 High</summary>
        private const string XE_DLIM_HIGH = @"DlimHigh";
        /// <summary>システム設定 DU比 Max</summary>
        private const string XE_DLIM_MAX = @"DlimMax";
        /// <summary>システム設定 DU比 Low</summary>
        private const string XE_DLIM_LOW_EN = @"DlimLowEN";
        /// <summary>システム設定 DU比 Middle</summary>
        private const string XE_DLIM_MIDDLE_EN = @"DlimMiddleEN";
        /// <summary>システム設定 DU比 High</summary>
        private const string XE_DLIM_HIGH_EN = @"DlimHighEN";
        /// <summary>システム設定 DU比 Max</summary>
        private const string XE_DLIM_MAX_EN = @"DlimMaxEN";
        /// <summary>システム設定 DU比 -2</summary>
        private const string XE_DLIM_MINUS_TWO = @"DlimMinusTwo";
        /// <summary>システム設定 DU比 -1</summary>
        private const string XE_DLIM_MINUS_ONE = @"DlimMinusOne";
        /// <summary>システム設定 DU比 0</summary>
        private const string XE_DLIM_ZERO = @"DlimZero";
        /// <summary>システム設定 DU比 +1</summary>
        private const string XE_DLIM_ONE = @"DlimOne";
        /// <summary>システム設定 DU比 +2</summary>
        private const string XE_DLIM_TWO = @"DlimTwo";

        /// <summary>システム設定 Rlim2</summary>
        private const string XE_RLIM2 = @"Rlim2";
        /// <summary>システム設定 Rlim1</summary>
        private const string XE_RLIM1 = @"Rlim1";
        /// <summary>システム設定 Rl1_2</summary>
        private const string XE_RL1_2 = @"Rl1_2";
        /// <summary>システム設定 Rl2_2</summary>
        private const string XE_RL2_2 = @"Rl2_2";
        /// <summary>システム設定 Rl3_2</summary>
        private const string XE_RL3_2 = @"Rl3_2";
        /// <summary>システム設定 Rl1_1</summary>
        private const string XE_RL1_1 = @"Rl1_1";
        /// <summary>システム設定 Rl2_1</summary>
        private const string XE_RL2_1 = @"Rl2_1";
        /// <summary>システム設定 Rl3_1</summary>
        private const string XE_RL3_1 = @"Rl3_1";

        /// <summary>システム設定 Slim2</summary>
        private const string XE_SLIM2 = @"Slim2";
        /// <summary>システム設定 Slim2</summary>
        private const string XE_SLIM2_EN = @"Slim2en";
        /// <summary>システム設定 Slim1</summary>
        private const string XE_SLIM1 = @"Slim1";

        /// <summary>システム設定 Manual1</summary>
        private const string XE_MANUAL1 = @"Manual1";
        /// <summary>システム設定 Manual2</summary>
        private const string XE_MANUAL2 = @"Manual2";
        /// <summary>システム設定 Manual1</summary>
        private const string XE_MANUAL1_EN = @"Manual1EN";
        /// <summary>システム設定 Manual2</summary>
        private const string XE_MANUAL2_EN = @"Manual2EN";

        /// <summary>システム設定 減衰率</summary>
        private const string XE_REDUCE_MODE = @"ReduceMode";


        /// <summary>システム設定 価格シート</summary>
        private const string XE_PRICE = @"Price";

        /// <summary>タブ情報ルートエレメント</summary>
        private const string XE_TAB = @"Tab";
        /// <summary>タブ情報_レイアウト</summary>
        private const string XE_TAB_MAPPING = @"TabMapping";
        /// <summary>タブ情報_アンテナ</summary>
        private const string XE_TAB_ANTENNA = @"TabAntenna";
        /// <summary>タブ情報_人数分析</summary>
        private const string XE_TAB_ANALYSIS = @"TabAnalysis";
        /// <summary>タブ情報_帯域調整案</summary>
        private const string XE_TAB_REPORT = @"TabReport";

        /// <summary>タブは有効か</summary>
        private const string XE_IS_ENABLED = @"IsEnabled";
        /// <summary>選択されたタブか</summary>
        private const string XE_IS_SELECTED = @"IsSelected";
        /// <summary>マッピングタグ名</summary>
        private const string XE_MAPPING = @"Mapping";
        /// <summary>ボタンは有効か</summary>
        private const string XE_BTN_IS_ENABLED = @"BtnIsEnabled";

        /// <summary>アンテナタグ名</summary>
        private const string XE_ANTENNA = @"Antenna";
        /// <summary>アンテナタグ名</summary>
        private const string XE_COMPLETE_IS_NG = @"CompleteIsNG";
        /// <summary>アンテナタグ名</summary>
        private const string XE_RECOMMENDATION_IS_NG = @"RecommendationIsNG";
        /// <summary>アンテナタグ名</summary>
        private const string XE_AREA = @"Area";
        /// <summary>アンテナタグ名</summary>
        private const string XE_COUNT = @"Count";
        /// <summary>アンテナタグ名</summary>
        private const string XE_INPUT_COUNT = @"InputCount";
        /// <summary>アンテナタグ名</summary>
        private const string XE_IS_ERR = @"IsErr";

        /// <summary>人数分析タグ名</summary>
        private const string XE_ANALYSIS = @"Analysis";
        /// <summary>人数分析タグ名</summary>
        private const string XE_IS_CHECKED = @"IsChecked";
        /// <summary>人数分析タグ名</summary>
        private const string XE_IS_NG = @"IsNG";

        /// <summary>人数分析タグ名</summary>
        private const string XE_MIC = @"Mic";
        /// <summary>人数分析タグ名</summary>
        private const string XE_REPORT = @"Report";
        #endregion

        #region イベント
        #region ウィンドウイベント
        public MainWnd()
        {
            // Builds the controls declared in XAML. Every named element used below (tabControl,
            // canvasArea, the tab items and grids) exists only after this call.
            InitializeComponent();
        }

        /// <summary>
        /// ウィンドウ表示時に発生するイベント。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Setting mode makes the five message boxes editable and shows their save buttons.
            // Those buttons route to btnSaveMsg_Click, which writes the edited text into user
            // settings.
            if (IsSettingMode)
            {
                this.miSetting.Visibility = Visibility.Visible;
                this.txtMsgAreaEntry.IsReadOnly = false;
                this.txtMsgMapping.IsReadOnly = false;
                this.txtMsgAntenna.IsReadOnly = false;
                this.txtMsgMic.IsReadOnly = false;
                this.txtMsgReport.IsReadOnly = false;
                this.btnSaveAreaEntry.Visibility = Visibility.Visible;
                this.btnSaveAntenna.Visibility = Visibility.Visible;
                this.btnSaveMic.Visibility = Visibility.Visible;
                this.btnSaveReport.Visibility = Visibility.Visible;
            }
            // The ratio is set to 1 before the language check and again inside the EN branch, so
            // both languages end with a ratio of 1.
            Common.ConvertRatio = 1;
            if (Common.ToolLanguage == Common.Language.EN)
            {
                Common.ConvertRatio = 1;

                // In English mode the SR200, SR100 and SR152 radio buttons and their colour
                // swatches are collapsed, so those models cannot be chosen.
                this.rbtn200.Visibility = System.Windows.Visibility.Collapsed;
                this.rec200.Visibility = System.Windows.Visibility.Collapsed;
                this.rbtn100.Visibility = System.Windows.Visibility.Collapsed;
                this.rec100.Visibility = System.Windows.Visibility.Collapsed;
                this.rbtn152.Visibility = System.Windows.Visibility.Collapsed;
                this.rec152.Visibility = System.Windows.Visibility.Collapsed;

                // Rows are collapsed to zero height rather than removed, so the other row indexes
                // keep their places. Indexes 3, 5 and 7 of grdMapping and 5 of grdAntenna must
                // match the XAML layout, or the wrong rows disappear.
                this.grdMapping.RowDefinitions[3].Height = new GridLength(0);
                this.grdMapping.RowDefinitions[5].Height = new GridLength(0);
                this.grdMapping.RowDefinitions[7].Height = new GridLength(0);
                this.grdAntenna.RowDefinitions[5].Height = new GridLength(0);

                this.spSync200.Visibility = System.Windows.Visibility.Collapsed;
                this.lblSR200Pair.Visibility = System.Windows.Visibility.Collapsed;
                this.spAntenna200A.Visibility = System.Windows.Visibility.Collapsed;
                this.spSub200A.Visibility = System.Windows.Visibility.Collapsed;
                this.spMain200A.Visibility = System.Windows.Visibility.Collapsed;
                this.spStandAlone200A.Visibility = System.Windows.Visibility.Collapsed;

                this.lblSR100.Visibility = System.Windows.Visibility.Collapsed;
                this.spSub100.Visibility = System.Windows.Visibility.Collapsed;
                this.spMain100.Visibility = System.Windows.Visibility.Collapsed;
                this.spStandAlone100.Visibility = System.Windows.Visibility.Collapsed;
                this.lblSR200.Visibility = System.Windows.Visibility.Collapsed;

                // English mode also hides both coverage toggle buttons and collapses row 1 of the
                // analysis grid.
                this.btnShowHideCoverArea1.Visibility = System.Windows.Visibility.Collapsed;
                this.btnShowHideCoverArea.Visibility = System.Windows.Visibility.Collapsed;
                this.grdAnalysis.RowDefinitions[1].Height = new System.Windows.GridLength(0);

            }
        }
        #endregion

        #region 共通
        /// <summary>
        /// メッセージエリアのボタンを押したときに発生するイベント。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSaveMsg_Click(object sender, RoutedEventArgs e)
        {
            // Copies the message box of the current tab into a per-language user setting, then
            // persists it. Tab index 1 writes the mic text and index 2 the antenna text, which
            // matches the navigation numbering where 1 is the analysis tab and 2 is antenna
            // placement.
            try
            {

                if (Common.ToolLanguage == Common.Language.JP)
                {
                    switch (tabControl.SelectedIndex)
                    {
                        case 0:
                            // Tab 0 has two message boxes that are never both visible (see
                            // SetTabItemHeaderAndNavigation). The visible one decides the key: the
                            // area-entry text is saved after a project import that has not
                            // started, and the mapping text otherwise.
                            if (txtMsgAreaEntry.Visibility == System.Windows.Visibility.Visible)
                            {
                                Properties.Settings.Default.wID_0015 = txtMsgAreaEntry.Text;
                            }
                            else
                            {
                                Properties.Settings.Default.wID_0023 = txtMsgMapping.Text;
                            }
                            break;
                        case 1:
                            Properties.Settings.Default.wID_0039 = txtMsgMic.Text;
                            break;
                        case 2:
                            Properties.Settings.Default.wID_0030 = txtMsgAntenna.Text;
                            break;
                        case 3:
                            Properties.Settings.Default.wID_0040 = txtMsgReport.Text;
                            break;
                    }
                }
                else if (Common.ToolLanguage == Common.Language.EN)
                {
                    switch (tabControl.SelectedIndex)
                    {
                        case 0:
                            if (txtMsgAreaEntry.Visibility == System.Windows.Visibility.Visible)
                            {
                                Properties.Settings.Default.wID_0015_en = txtMsgAreaEntry.Text;
                            }
                            else
                            {
                                Properties.Settings.Default.wID_0023_en = txtMsgMapping.Text;
                            }
                            break;
                        case 1:
                            Properties.Settings.Default.wID_0039_en = txtMsgMic.Text;
                            break;
                        case 2:
                            Properties.Settings.Default.wID_0030_en = txtMsgAntenna.Text;
                            break;
                        case 3:
                            Properties.Settings.Default.wID_0040_en = txtMsgReport.Text;
                            break;
                    }
                }

                // Save runs whatever the language. If the language is neither JP nor EN, no
                // setting changes, and Save just writes the current values back.
                Properties.Settings.Default.Save();
            }
            catch (Exception ex)
            {
                // The full exception text, stack trace included, is shown in a message box, and
                // the handler returns without rethrowing.
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// タブ切替時に発生するイベント。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any selection is cleared before the header changes. Both arguments of the
            // right-button handler are null here, because it is called only for its deselect
            // effect and not from a real mouse event.
            try
            {
                // 選択解除
                canvasArea_MouseRightButtonDown(null, null);
                // Unchecks the placement radio buttons, so a tool picked on the previous tab is
                // not still active on the new one.
                RadioButtonUnchecked();

                // ヘッダ・画面表示切替
                this.SetTabItemHeaderAndNavigation(this.tabControl.SelectedIndex);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        #endregion

        #region 画面切替
        /// <summary>
        /// TabItemヘッダの表示切替・タブ表示制御・背景グループボックスの変更を行う。
        /// </summary>
        /// <param name="dicTab">タブ情報辞書</param>
        private void SetTabItemHeaderAndNavigation(Dictionary<string, Dictionary<string, bool>> dicTab)
        {
            // Defaults to 0, the layout tab. This covers a null dictionary and a dictionary in
            // which no tab after layout is flagged as selected.
            int naviIndex = 0;
            // A null dictionary means there is no saved tab state. The project is marked not
            // started, and the method then navigates to tab 0.
            if (null == dicTab)
            {
                _isPrjStart = false;
            }
            else
            {
                // All four tab keys, each with IsEnabled and IsSelected entries, must be present,
                // or the indexer throws KeyNotFoundException.
                this.tiMapping.IsEnabled = dicTab[XE_TAB_MAPPING][XE_IS_ENABLED];
                this.tiAntenna.IsEnabled = dicTab[XE_TAB_ANTENNA][XE_IS_ENABLED];
                this.tiAnalysis.IsEnabled = dicTab[XE_TAB_ANALYSIS][XE_IS_ENABLED];
                this.tiReport.IsEnabled = dicTab[XE_TAB_REPORT][XE_IS_ENABLED];

                // The checks go in a fixed order: antenna, then analysis, then report. If several
                // tabs are flagged, the first match wins. For example, analysis=true and
                // report=true gives naviIndex 1.
                if (dicTab[XE_TAB_ANTENNA][XE_IS_SELECTED])
                {
                    naviIndex = 2;
                }
                else if (dicTab[XE_TAB_ANALYSIS][XE_IS_SELECTED])
                {
                    naviIndex = 1;
                }
                else if (dicTab[XE_TAB_REPORT][XE_IS_SELECTED])
                {
                    naviIndex = 3;
                }
            }
            this.SetTabItemHeaderAndNavigation(naviIndex);
        }

        /// <summary>
        /// TabItemヘッダの表示切替・タブ表示制御・背景グループボックスの変更を行う。
        /// </summary>
        /// <param name="naviIndex">0:「レイアウト」1:「人数分析」2:「アンテナ配置」3:「帯域調整案」</param>
        public void SetTabItemHeaderAndNavigation(int naviIndex)
        {
            // The public overload always focuses the target tab: it highlights the header and
            // selects the item.
            this.SetTabItemHeaderAndNavigation(naviIndex, true);
        }

        /// <summary>
        /// TabItemヘッダの表示切替・タブ表示制御・背景グループボックスの変更を行う。
        /// </summary>
        /// <param name="naviIndex">0:「レイアウト」1:「人数分析」2:「アンテナ配置」3:「帯域調整案」</param>
        /// <param name="isFocus">フォーカスを行うかどうか</param>
        private void SetTabItemHeaderAndNavigation(int naviIndex, Boolean isFocus)
        {
            // ヘッダの文字色切替
            for (int index = 0; index < tabControl.Items.Count; index++)
            {
                // Each item must be a TabItem whose header is a Border, or the following member
                // accesses throw NullReferenceException.
                TabItem item = tabControl.Items[index] as TabItem;
                Border border = item.Header as Border;
                // The target tab is always force-enabled, even if it was disabled before. Only
                // with isFocus does it get the CornflowerBlue border and become selected. Without
                // isFocus its border keeps its previous brush, while every other tab's border
                // becomes transparent.
                if (index == naviIndex)
                {
                    item.IsEnabled = true;

                    if (isFocus)
                    {
                        border.BorderBrush = System.Windows.Media.Brushes.CornflowerBlue;
                        item.IsSelected = true;
                    }
                }
                else
                {
                    border.BorderBrush = System.Windows.Media.Brushes.Transparent;
                }
            }

            // Each case sets the visibility of the canvas scroller, the report scroller and the
            // four tab grids, so only one tab's panel shows. A value outside 0–3 runs only the
            // header loop above and leaves the panels unchanged.
            switch (naviIndex)
            {
                case 0: // レイアウトタブ選択時
                    this.svReport.Visibility = System.Windows.Visibility.Collapsed;
                    this.grdAnalysis.Visibility = System.Windows.Visibility.Collapsed;
                    this.grdAntenna.Visibility = System.Windows.Visibility.Collapsed;
                    this.grdReport.Visibility = System.Windows.Visibility.Collapsed;
                    // If neither condition holds (no import and not started), the message boxes,
                    // canvas and mapping grid keep whatever visibility they had before. The
                    // collapses above still apply.
                    if (this._isImportPrj && !this._isPrjStart) // プロジェクトファイルの読込後
                    {
                        this.txtMsgAreaEntry.Visibility = System.Windows.Visibility.Visible;
                        this.txtMsgMapping.Visibility = System.Windows.Visibility.Collapsed;
                        this.svCanvas.Visibility = System.Windows.Visibility.Collapsed;
                        this.grdMapping.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    else if (this._isPrjStart) // 新規起動・背景変更時
                    {
                        this.txtMsgAreaEntry.Visibility = System.Windows.Visibility.Collapsed;
                        this.txtMsgMapping.Visibility = System.Windows.Visibility.Visible;
                        this.svCanvas.Visibility = System.Windows.Visibility.Visible;
                        this.grdMapping.Visibility = System.Windows.Visibility.Visible;
                    }

                    break;
                case 1: // 人数分析タブ選択時
                    this.svCanvas.Visibility = System.Windows.Visibility.Visible;
                    this.svReport.Visibility = System.Windows.Visibility.Collapsed;
                    this.grdMapping.Visibility = System.Windows.Visibility.Collapsed;
                    this.grdAnalysis.Visibility = System.Windows.Visibility.Visible;
                    this.grdAntenna.Visibility = System.Windows.Visibility.Collapsed;
                    this.grdReport.Visibility = System.Windows.Visibility.Collapsed;
                    // The analysis button text is refreshed each time this tab is shown.
                    InitBtnAnalysisText();
                    break;
                case 2: // アンテナ配置タブ選択時
                    this.svCanvas.Visibility = System.Windows.Visibility.Visible;
                    this.svReport.Visibility = System.Windows.Visibility.Collapsed;
                    this.grdMapping.Visibility = System.Windows.Visibility.Collapsed;
                    this.grdAnalysis.Visibility = System.Windows.Visibility.Collapsed;
                    this.grdAntenna.Visibility = System.Windows.Visibility.Visible;
                    this.grdReport.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                case 3: // 帯域調整案
                    this.svCanvas.Visibility = System.Windows.Visibility.Collapsed;
                    this.svReport.Visibility = System.Windows.Visibility.Visible;
                    this.grdMapping.Visibility = System.Windows.Visibility.Collapsed;
                    this.grdAnalysis.Visibility = System.Windows.Visibility.Collapsed;
                    this.grdAntenna.Visibility = System.Windows.Visibility.Collapsed;
                    this.grdReport.Visibility = System.Windows.Visibility.Visible;
                    // Before the report is shown, selections on canvas controls and antennas are
                    // cleared, and the area-setting menu is emptied.
                    SetAllControlsNotSelected(this.canvasArea);
                    SetAllAntennaNotSelected();
                    AreaSettingMainMenuClear();
                    break;
            }
        }

        /// <summary>
        /// TabItemのプロパティIsEnabledにFalseをセットする
        /// </summary>
        private void SetTabItemNoEnabled()
        {
            // Disables every tab after the currently selected one; that tab and the ones before it
            // stay as they were. The callers first navigate to tab 0, so SelectedIndex is 0 and
            // tabs 1–3 are disabled. The user must then complete the steps again in order.
            for (int index = tabControl.SelectedIndex + 1; index < tabControl.Items.Count; index++)
            {
                // A non-TabItem entry would give null here and throw on the next line.
                TabItem item = tabControl.Items[index] as TabItem;
                item.IsEnabled = false;
            }
        }
        #endregion

        #region 背景画像
        /// <summary>
        /// レイアウトエリアにイメージデータを配置する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void miImageLoad_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The order of the filter entries matters. FilterIndex is 1-based, and
                // CanvasBackgroundInit treats index 1 (PDF) as the PDF path and every other index
                // as a bitmap path.
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.Filter = "PDF Image|*.pdf|PNG Image|*.png|JPEG Image|*.jpg|Bitmap Image|*.bmp|GIF File|*.gif";

                // ダイアログを表示する
                if (dlg.ShowDialog() == true)
                {
                    // ファイルチェック
                    if (string.IsNullOrEmpty(dlg.FileName) && !File.Exists(dlg.FileName))
                    {
                        return;
                    }

                    // The title is reset only after a file has been chosen; cancelling the dialog
                    // leaves the window untouched.
                    this.Title = Common.GetWord("wID_0006");

                    Init();

                    // コモン変数に代入
                    this._imageFileName = dlg.FileName;
                    // SafeFileName is the name without its directory. The full path goes in
                    // _imageFileName, and Init has just cleared both.
                    this._imageSafeFileName = dlg.SafeFileName;
                    // FilterIndex records which filter was selected in the dialog; it is not
                    // derived from the chosen file's extension.
                    this._filterIndex = dlg.FilterIndex;

                    // 背景を構築
                    CanvasBackgroundInit();

                    // TabItemのヘッダの表示切替・タブ表示制御
                    this.SetTabItemHeaderAndNavigation(0);
                    // Runs after navigation to tab 0, so every later tab becomes disabled for the
                    // new background.
                    this.SetTabItemNoEnabled();
                    miAreaSetting.IsEnabled = true;
                    // Marks the project as modified. This flag lives on the shared Common class,
                    // not on this window.
                    Common.PROJECT_IS_CHANGED = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// 背景設定メニュー選択時、発生するイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void miImageNone_Click(object sender, RoutedEventArgs e)
        {
            // Follows the same sequence as loading an image, with no file dialog.
            try
            {
                this.Title = Common.GetWord("wID_0006");

                Init();

                // コモン変数に代入
                this._isNotImage = true;

                //背景を構築
                CanvasBackgroundInit();

                // TabItemのヘッダの表示切替・タブ表示制御
                this.SetTabItemHeaderAndNavigation(0);
                // Disables tabs 1–3, as after an image load, so the workflow restarts from layout.
                this.SetTabItemNoEnabled();
                miAreaSetting.IsEnabled = true;
                Common.PROJECT_IS_CHANGED = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 画面初期化
        /// </summary>
        private void Init()
        {
            // カバーエリアボタンの制御
            this.btnShowHideCoverArea1.IsEnabled = false;
            // Both coverage toggle buttons are disabled, and the static coverage flag is reset.
            // Because that flag is static, the reset applies across all MainWnd instances.
            this.btnShowHideCoverArea.IsEnabled = false;
            MainWnd._IsShowAreaCoverage = false;

            // コモン変数の初期化
            this._isImportPrj = false;
            // After this block _isPrjStart is true and _isImportPrj is false, so tab 0 shows the
            // canvas and mapping grid rather than the area-entry message.
            this._prjFileName = null;
            this._isPrjStart = true;
            this._imageFileName = null;
            this._imageSafeFileName = null;
            this._isNotImage = false;
            this._filterIndex = 0;

            // 表示比率関連初期化
            ClearAllArea();
            // Areas are cleared before the scale is reset, so the removal is not affected by the
            // change of scale.
            ScaleRateInit();

            // 初期サイズ
            ContentControl ctrlSender = canvasArea.Children.OfType<ContentControl>().First();
            // The first ContentControl on the canvas is reset to 76×100 with no rotation. First()
            // throws if the canvas holds no ContentControl.
            ctrlSender.Width = 76;
            ctrlSender.Height = 100;
            // An existing RotateTransform is reused. If RenderTransform is null or another
            // transform type, a new RotateTransform replaces it, and any earlier transform is
            // discarded.
            RotateTransform rotateTransform = ctrlSender.RenderTransform as RotateTransform;
            if (rotateTransform == null)
            {
                rotateTransform = new RotateTransform();
                ctrlSender.RenderTransform = rotateTransform;
            }
            rotateTransform.Angle = 0;
            // Forces a new measure pass, so the new size takes effect before the background is
            // rebuilt.
            ctrlSender.InvalidateMeasure();

            // 画面の初期化
            this._areaList = null;

            // The shared mic-count inputs are dropped. _areaList above stays null until
            // CanvasBackgroundInit rebuilds it.
            this._listInputMic = null;

            // The highest area ID goes back to 0, and the area and antenna menus are emptied. The
            // antenna menu is also disabled until it is filled again.
            this._maxAreaID = 0;
            AreaSettingMainMenuClear();

            this.miAntennaSetting.Items.Clear();
            this.miAntennaSetting.IsEnabled = false;

            this.panelMicAnalysis.Children.Clear();
            this.panelMicReport.Children.Clear();

            // Clears Common.REVOKE_CONTROLS_STACK, so entries that refer to the previous layout's
            // controls do not carry over.
            Common.REVOKE_CONTROLS_STACK.Clear();
            this.btnComplete.IsEnabled = false;
            this.btnAnalysis.IsEnabled = false;
            // btnInputComplete copies btnAnalysis's state, which is false at this point, so all
            // four workflow buttons end up disabled.
            this.btnInputComplete.IsEnabled = this.btnAnalysis.IsEnabled;
            this.btnAntennaOK.IsEnabled = false;
        }

        /// <summary>
        /// 背景ビットマップを読み込む
        /// </summary>
        private void CanvasBackgroundInit()
        {
            // Stays 1 when neither an image path nor the no-image flag is set. In that case no
            // background is built, and only the area list is rebuilt.
            double canvasScaleRate = 1;

            // The first ContentControl is hidden while the background is rebuilt and made visible
            // again at the end, whichever branch runs.
            ContentControl senderCanvas = canvasArea.Children.OfType<ContentControl>().First();
            senderCanvas.Visibility = Visibility.Hidden;

            // A non-empty image path takes precedence over _isNotImage.
            if (string.IsNullOrEmpty(_imageFileName) == false)
            {
                // Filter index 1 is the PDF entry of the open-file dialog. Every other index goes
                // to the bitmap loader.
                if (_filterIndex == 1)
                {
                    // pdfファイルの場合

                    canvasScaleRate = PdfImageLoad();
                }
                else
                {
                    // pdfファイル以外の場合

                    canvasScaleRate = ImageLoad();
                }

                // The image gets a context menu bound to the canvas, this window, the first
                // ContentControl and btnComplete, so menu actions can act on all of them.
                ImageMenu menu = new ImageMenu();
                // First() throws if the canvas has no Image child.
                Image image = canvasArea.Children.OfType<Image>().First();
                menu.ImageControl = image;
                menu.CanvasDrawing = canvasArea;
                menu.ParentWnd = this;
                menu.SenderControl = senderCanvas;
                menu.BtnComplete = this.btnComplete;
                image.ContextMenu = menu.CreateMenu();
                // The border is sized from the window's actual size minus fixed margins, plus 2.
                // For a 1080×768 window it becomes 804 wide and 540 high.
                this.borderArea.Width = this.ActualWidth - 278 + 2;
                this.borderArea.Height = this.ActualHeight - 230 + 2;
                // Only a newly chosen image is fitted here; an imported project is not rotated or
                // rescaled. If the image and the border have opposite orientations, it is rotated
                // 90° instead of being scaled. A 1200×800 image in an 804×540 border is scaled,
                // while the same image in a portrait border is rotated. If either shape is square,
                // neither condition holds, and the image is scaled.
                if (_isImportPrj == false)
                {
                    if ((canvasArea.Width > canvasArea.Height && borderArea.Width < borderArea.Height) ||
                        (canvasArea.Width < canvasArea.Height && borderArea.Width > borderArea.Height))
                    {
                        Rotate(System.Drawing.RotateFlipType.Rotate90FlipNone);
                    }
                    else
                    {
                        InitScaleLocation(canvasScaleRate);
                    }
                }
            }
            else if (_isNotImage == true)
            {
                // A null bitmap with the flag set to true builds the plain no-image background and
                // returns its scale rate.
                canvasScaleRate = SetImageBackground(canvasArea, null, true);

                // As with images, only a non-imported background gets its initial scale and
                // location.
                if (_isImportPrj == false)
                {
                    InitScaleLocation(canvasScaleRate);
                }
            }

            // 背景再描画
            senderCanvas.Visibility = Visibility.Visible;

            // エリアリストを生成
            this._areaList = new List<ContentControl>();
            // The list is rebuilt from scratch. Only ContentControls whose Tag is an AreaModel
            // count as areas, so the first ContentControl and other untagged controls are left
            // out.
            foreach (var item in canvasArea.Children.OfType<ContentControl>())
            {
                if (item.Tag != null && item.Tag is AreaModel)
                {
                    this._areaList.Add(item);
                }
            }
        }

        /// <summary>
        /// With the OnLoad cache option the whole file is decoded at EndInit, so the file is not
        /// kept open afterwards. new Uri needs an absolute path, and a relative one throws
        /// UriFormatException. The returned value is the scale rate from SetImageBackground.
        /// </summary>
        private double ImageLoad()
        {
            BitmapImage bmp = new BitmapImage();
            bmp.BeginInit();
            bmp.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
            bmp.UriSource = new Uri(_imageFileName);
            bmp.EndInit();

            return SetImageBackground(canvasArea, bmp);
        }
        #region 画像を表示する
        /// <summary>
        /// 画像を指定したパスから読み込んでリストに格納する
        /// </summary>
        /// <param name="list">画像を読み込むリスト</param>
        /// <param name="filePath">画像を読み込むパス</param>
        private void GetImageFromFile(ObservableCollection<LVData> list, string filePath)
        {
            // Loads every .png file under filePath\PNG\, including subfolders, oldest creation
            // time first, and appends each as an LVData entry. A missing PNG folder throws
            // DirectoryNotFoundException.
            try
            {
                //ディレクトリからpngを検索、作成日時の古い順に表示する
                foreach (var image in
                    from f in new System.IO.DirectoryInfo(filePath + "\\PNG\\").GetFiles("*.png", System.IO.SearchOption.AllDirectories) orderby f.CreationTime select f)
                {
                    // OnLoad fully decodes each file before the next one is read. This releases
                    // the files, so the directory can be deleted in the finally block.
                    BitmapImage bmp = new BitmapImage();
                    bmp.BeginInit();
                    bmp.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                    bmp.UriSource = new Uri(image.FullName);
                    bmp.EndInit();
                    list.Add(new LVData() { Pic = bmp });
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }
            finally
            {
                // The whole filePath tree is deleted recursively, whether loading succeeded or
                // failed, so it must be a working directory that belongs to this call. Bitmaps
                // added before a failure stay in the caller's list.
                if (System.IO.Directory.Exists(filePath))
                {
                    System.IO.Directory.Delete(filePath, true);
                }
            }
        }
        #endregion
        #endregion
        #endregion

    }
}

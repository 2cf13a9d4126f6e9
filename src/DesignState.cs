/*
 * Keeps editor-wide state in static fields behind get/set pairs, together with helpers that count
 * 200A antennas on a canvas and draw or remove a dashed range circle around an antenna control.
 * Every caller reads and writes the same static values, and nothing synchronizes access to them.
 * DrawRangeCircle and RemoveRangeCircle share one convention: the circle is the last child of the
 * antenna's content Grid. Draw reuses an Ellipse already in that slot or appends a new one, and
 * Remove deletes that slot only if it holds an Ellipse. The enumerations at the end define the
 * antenna, area, power, language and mic-location choices.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Shapes;
using AntennaLayout;
using EasyWxDesign;

/// <summary>
/// 变量类,包含全局使用的变量
/// </summary>
public static class DesignState
{
    /// <summary>
    /// 项目是否被修改
    /// </summary>
    public static bool IsModified;

    /// <summary>
    /// Has no initializer, so GetScale returns 0 until SetScale is called.
    /// </summary>
    private static double scale;

    private static MainWindow selectedItem;

    // 当前语言
    private static Language currentLanguage;

    private static int currentPage;

    private static string lastFile;

    private static string currentName;

    /// <summary>
    /// 撤销的栈
    /// 由于数量少，使用原生的数据结构 Stack
    /// </summary>
    public static Stack<RevokeModel> RevokeStack = new Stack<RevokeModel>();

    /// <summary>
    /// 保存项目的默认路径
    /// </summary>
    public static String StartupPath = System.Environment.CurrentDirectory + @"\Save\";

    /// <summary>
    /// UI字体样式
    /// </summary>
    public static System.Windows.FontWeight HeavyFontWeight = System.Windows.FontWeight.FromOpenTypeWeight(900);

    /// <summary>
    /// UI字体大小
    /// </summary>
    public static double DefaultFontSize = 13;

    public static double GetScale()
    {
        return scale;
    }

    public static void SetScale(double value)
    {
        scale = value;
    }

    public static MainWindow GetSelectedItem()
    {
        return selectedItem;
    }

    public static void SetSelectedItem(MainWindow value)
    {
        selectedItem = value;
    }

    public static Language GetLanguage()
    {
        return currentLanguage;
    }

    public static void SetLanguage(Language value)
    {
        currentLanguage = value;
    }

    public static int GetCurrentPage()
    {
        return currentPage;
    }

    public static void SetCurrentPage(int value)
    {
        currentPage = value;
    }

    public static string GetLastFile()
    {
        return lastFile;
    }

    public static void SetLastFile(string value)
    {
        lastFile = value;
    }

    public static string GetCurrentName()
    {
        return currentName;
    }

    public static void SetCurrentName(string value)
    {
        currentName = value;
    }

    /// <summary>
    /// Matching is exact and case-sensitive, so "ja-JP" is the only input that yields JP; "ja",
    /// "JA-jp", an empty string and null all give English.
    /// </summary>
    public static Language ParseLanguage(String str)
    {
        if (str == "ja-JP")
        {
            return Language.JP;
        }
        else
        {
            return Language.English;
        }
    }

    /// <summary>
    /// 获取Resource键
    /// Window.FindResource(key)会找不到其value
    /// 必须使用Windows.Application.FindResource(key)
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static string LookupResource(String key)
    {
        // Lookup goes through the application rather than a window because the comment above says
        // Window.FindResource misses these keys. FindResource throws when the key is absent.
        // ToString returns the text only when the resource is a string.
        return System.Windows.Application.Current.FindResource(key).ToString();
    }

    /// <summary>
    /// 判断天线类型是否属于200A系列
    /// </summary>
    public static bool IsAntenna200A(AntennaType type)
    {
        // These are the same four types that CanAddAntenna counts, so a change to the 200A family
        // must be made in both places.
        return type == AntennaType.Antenna200A
            || type == AntennaType.Sub200A
            || type == AntennaType.Main200A
            || type == AntennaType.StandAlone200A;
    }

    /**
     * 判断天线的数量在Max前面
     * hard-coding
     */
    public static bool CanAddAntenna(Canvas canvas)
    {
        // Counts only children that are ContentControls whose Tag is an AntennaModel of a 200A
        // type; every other child is skipped.
        int cnt = 0;
        foreach (var item in canvas.Children)
        {
            if (item is ContentControl && ((ContentControl)item).Tag != null)
            {
                AntennaModel currAntenna = ((ContentControl)item).Tag as AntennaModel;
                if (currAntenna != null)
                {
                    AntennaType type = currAntenna.AntennaType;
                    if (type == AntennaType.Antenna200A
                        || type == AntennaType.Sub200A
                        || type == AntennaType.Main200A
                        || type == AntennaType.StandAlone200A)
                        cnt++;
                }
            }
        }

        // With three 200A antennas present the result is true, so a fourth can be added; once four
        // exist it returns false.
        return cnt < 4;
    }

    public static void DrawRangeCircle(ContentControl cc)
    {
        // Assumes cc sits directly in a Canvas that is the content of a ContentControl; any other
        // nesting throws a NullReferenceException here or below.
        ContentControl cont = (cc.Parent as Canvas).Parent as ContentControl;

        Grid currContentGrid = cc.Content as Grid;

        AntennaModel ttt = cc.Tag as AntennaModel;

        Canvas parenr2 = (cont.Parent as Canvas);
        // Half the shorter side of the outer control, e.g. 800 wide by 600 high gives 300.
        double minDistance = cont.Width > cont.Height ?
              cont.Height / 2 : cont.Width / 2;

        AntennaLayoutPlanner drawAPI = new AntennaLayoutPlanner(parenr2);

        SolidColorBrush color = System.Windows.Media.Brushes.Black;
        // color starts as Black, and the planner may replace it through the ref parameter; the
        // returned value is used as the circle's radius.
        Double currRadius = drawAPI.CalculateSignal(ttt, minDistance, ref color);

        bool exists = false;
        // Reusing an existing trailing Ellipse keeps repeated calls from stacking circles. An
        // empty Grid makes the Children[Count - 1] index throw.
        Ellipse highLightEll;

        //末尾显示高亮
        if (currContentGrid.Children[currContentGrid.Children.Count - 1] is Ellipse)
        {
            highLightEll = currContentGrid.Children[currContentGrid.Children.Count - 1] as Ellipse;
            exists = true;
        }
        else
        {
            highLightEll = new Ellipse();
        }

        highLightEll.Width = currRadius * 2;
        highLightEll.Height = currRadius * 2;
        highLightEll.Margin = new Thickness(0, 0, 0, 0);
        highLightEll.Stroke = color;
        highLightEll.StrokeDashArray = new DoubleCollection { 2, 2 };
        // Alpha 0 makes the fill fully transparent, and disabling hit testing lets clicks pass
        // through the circle to the antenna.
        highLightEll.Fill = new SolidColorBrush(Color.FromArgb(0, 255, 255, 0));
        highLightEll.IsHitTestVisible = false;
        // Replaces the zero margin set above; the negative values let the ellipse spill past the
        // small Grid. With radius 100 and a 10 by 10 grid: left -95, top -(100 - 5) = -95, right
        // -(100 + 5 - 10) = -95, bottom -95.
        highLightEll.Margin = new Thickness(-(currRadius - 5), -(currRadius - currContentGrid.ActualHeight / 2), -(currRadius + 5 - currContentGrid.ActualWidth), -(currRadius - 5));

        if (!exists)
        {
            currContentGrid.Children.Add(highLightEll);
        }

    }


    public static void RemoveRangeCircle(ContentControl cc)
    {
        Grid currContentGrid = (cc.Content as Grid);

        // Relies on the circle still being the last child; if another element was appended after
        // it, nothing is removed. An empty Grid throws.
        if (currContentGrid.Children[currContentGrid.Children.Count - 1] is Ellipse)
        {
            currContentGrid.Children.RemoveAt(currContentGrid.Children.Count - 1);
        }
    }

    /**
     * 要添加的天线类型枚举
     */
    public enum AntennaType
    {
        // レシーバー  200 type
        Antenna200,
        // 子機送受信機
        Sub200,   
        // 親機送受信機
        Main200,
        // 送信同期器
        Sync200,
        // スタンドアロン 200 type
        StandAlone200,
        // 子機送受信機 100
        Sub100,
        // 親機送受信機 100
        Main100,
        // スタンドアロン 100 type
        StandAlone100,

        /* 2022.3.23 新增200A系列 */
        Antenna200A,
        Sub200A,
        Main200A,
        StandAlone200A,

        Sub152,
        Main152,
        StandAlone152
    }


    /// <summary>
    /// Enum members take their default values, so SR200A is 0 and SR152 is 3.
    /// </summary>
    public enum AreaType
    {
        SR200A,
        SR200,
        SR100,
        SR152
    }

    // 切换混流界面Index
    public enum GetDlim
    {
        Default,
        UpOne,
        DownOne

    }


    public enum Language
    {
        JP,
        English
    }

    // 电池级别
    public enum PowerLvl
    {
        NaN,
        High,
        Middle,
        Low
    }

    /// <summary>
    /// Max is 0 and Low is 3, so a lower number means a stronger setting.
    /// </summary>
    public enum PowerSR200
    {
        Max,
        High,
        Middle,
        Low
    }
    /// <summary>
    /// Two is 0 and MinusTwo is 4, so the stored value rises as the level named by the member
    /// falls.
    /// </summary>
    public enum PowerSR100
    {
        Two,
        One,
        Zero,
        MinusOne,
        MinusTwo,
    }

    /// <summary>
    /// 按钮加载时推荐参数的函数的返回值
    /// </summary>
    public enum RecommendationErr
    {
        /// <summary>
        /// OK is 0; the other two values name the reason a recommendation failed.
        /// </summary>
        OK,
        AntennaNG, // 天线类型错误
        BorderNG,  // 首尾天线距离过大
    }

    // 新增Mic割当区域

    public enum MicLocation
    {
        All,
        Top,
        Bottom,
        Right,
        Left
    }

}

// Stand-in for the Extended WPF Toolkit (Xceed.Wpf.Toolkit), which NuGet does not serve here.
// It holds only the numeric up/down boxes that the planner uses, with the members its code and XAML
// call: a text box whose typed text becomes Value (kept within Minimum..Maximum), up/down buttons that
// step Value by Increment, and ValueChanged raised whenever Value changes. Its Background and Foreground
// colour the text box.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    /// <summary>A text box for a nullable number with up/down buttons.</summary>
    public abstract class NumericUpDown<T> : UserControl where T : struct, IComparable<T>
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(T?), typeof(NumericUpDown<T>),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((NumericUpDown<T>)d).OnValueChanged(e.OldValue, e.NewValue),
                (d, v) => ((NumericUpDown<T>)d).ClipToLimits((T?)v)));
        /// <summary>
        /// Minimum and Maximum read as null until set in this stub, unlike the toolkit, which
        /// defaults them to the type's smallest and largest values; here null sets no limit, so
        /// ClipToLimits leaves a value as it is.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            "Minimum", typeof(T?), typeof(NumericUpDown<T>), new PropertyMetadata(null, OnLimitChanged));
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            "Maximum", typeof(T?), typeof(NumericUpDown<T>), new PropertyMetadata(null, OnLimitChanged));
        /// <summary>
        /// Increment reads as null until set in this stub, unlike the toolkit, whose IntegerUpDown
        /// and DoubleUpDown default it to 1; Step falls back to One when Increment is null, so a
        /// click or arrow key still moves the value by one.
        /// </summary>
        public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register(
            "Increment", typeof(T?), typeof(NumericUpDown<T>), new PropertyMetadata(null));
        public static readonly DependencyProperty DefaultValueProperty = DependencyProperty.Register(
            "DefaultValue", typeof(T?), typeof(NumericUpDown<T>), new PropertyMetadata(null));
        public static readonly DependencyProperty ShowButtonSpinnerProperty = DependencyProperty.Register(
            "ShowButtonSpinner", typeof(bool), typeof(NumericUpDown<T>), new PropertyMetadata(true,
                (d, e) => ((NumericUpDown<T>)d)._spinner.Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(
            "IsReadOnly", typeof(bool), typeof(NumericUpDown<T>), new PropertyMetadata(false,
                (d, e) => ((NumericUpDown<T>)d)._textBox.IsReadOnly = (bool)e.NewValue));
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(
            "ValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>), typeof(NumericUpDown<T>));

        private readonly TextBox _textBox = new TextBox { VerticalContentAlignment = VerticalAlignment.Center };
        private readonly Grid _spinner = new Grid { Width = 16 };
        private bool _typing;

        static NumericUpDown()
        {
            // The box starts with a text box's own background; a Background or Foreground set on it colours the text box.
            BackgroundProperty.OverrideMetadata(typeof(NumericUpDown<T>), new FrameworkPropertyMetadata(SystemColors.WindowBrush));
        }

        protected NumericUpDown()
        {
            _textBox.SetBinding(BackgroundProperty, new Binding("Background") { Source = this });
            _textBox.SetBinding(ForegroundProperty, new Binding("Foreground") { Source = this });
            _spinner.RowDefinitions.Add(new RowDefinition());
            _spinner.RowDefinitions.Add(new RowDefinition());
            RepeatButton up = new RepeatButton { Content = "\u25B2", FontSize = 6, Padding = new Thickness(0) };
            RepeatButton down = new RepeatButton { Content = "\u25BC", FontSize = 6, Padding = new Thickness(0) };
            Grid.SetRow(down, 1);
            up.Click += (s, e) => Step(1);
            down.Click += (s, e) => Step(-1);
            _spinner.Children.Add(up);
            _spinner.Children.Add(down);
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(_spinner, Dock.Right);
            panel.Children.Add(_spinner);
            panel.Children.Add(_textBox);
            Content = panel;
            _textBox.LostFocus += (s, e) => CommitText();
            // As in the toolkit, Value follows the text while it is typed, so ValueChanged is raised per keystroke.
            _textBox.TextChanged += (s, e) =>
            {
                if (!_textBox.IsKeyboardFocused) return;
                _typing = true;
                ReadText();
                _typing = false;
            };
            _textBox.KeyDown += (s, e) => { if (e.Key == Key.Enter) CommitText(); };
            _textBox.PreviewKeyDown += (s, e) =>
            {
                if (e.Key == Key.Up) { Step(1); e.Handled = true; }
                else if (e.Key == Key.Down) { Step(-1); e.Handled = true; }
            };
        }

        public T? Value { get => (T?)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public T? Minimum { get => (T?)GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }
        public T? Maximum { get => (T?)GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }
        public T? Increment { get => (T?)GetValue(IncrementProperty); set => SetValue(IncrementProperty, value); }
        /// <summary>The value an emptied box goes back to, where one is set.</summary>
        public T? DefaultValue { get => (T?)GetValue(DefaultValueProperty); set => SetValue(DefaultValueProperty, value); }
        public bool ShowButtonSpinner { get => (bool)GetValue(ShowButtonSpinnerProperty); set => SetValue(ShowButtonSpinnerProperty, value); }
        public bool IsReadOnly { get => (bool)GetValue(IsReadOnlyProperty); set => SetValue(IsReadOnlyProperty, value); }
        public string Text { get => _textBox.Text; set { _textBox.Text = value; CommitText(); } }

        public event RoutedPropertyChangedEventHandler<object> ValueChanged
        {
            add => AddHandler(ValueChangedEvent, value);
            remove => RemoveHandler(ValueChangedEvent, value);
        }

        protected abstract bool TryParse(string text, out T value);
        protected abstract T Add(T value, T step, int sign);
        protected abstract T One { get; }

        private static void OnLimitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => d.CoerceValue(ValueProperty);

        private T? ClipToLimits(T? value)
        {
            if (!value.HasValue) return null;
            T v = value.Value;
            if (Minimum.HasValue && v.CompareTo(Minimum.Value) < 0) v = Minimum.Value;
            if (Maximum.HasValue && v.CompareTo(Maximum.Value) > 0) v = Maximum.Value;
            return v;
        }

        private void OnValueChanged(object oldValue, object newValue)
        {
            if (!_typing) _textBox.Text = newValue == null ? string.Empty : Convert.ToString(newValue, CultureInfo.CurrentCulture);
            RaiseEvent(new RoutedPropertyChangedEventArgs<object>(oldValue, newValue, ValueChangedEvent));
        }

        /// <summary>Empty text gives DefaultValue, a number gives Value; other text leaves Value as it is.</summary>
        private void ReadText()
        {
            string text = _textBox.Text.Trim();
            if (text.Length == 0) Value = DefaultValue;
            else if (TryParse(text, out T parsed)) Value = parsed;
        }

        private void CommitText()
        {
            ReadText();
            // Text that is no number, or a value the limits clipped, shows the kept Value again.
            _textBox.Text = Value.HasValue ? Convert.ToString(Value.Value, CultureInfo.CurrentCulture) : string.Empty;
        }

        private void Step(int sign)
        {
            if (IsReadOnly) return;
            CommitText();
            T start = Value ?? DefaultValue ?? Minimum ?? default(T);
            Value = Value.HasValue ? Add(start, Increment ?? One, sign) : start;
        }
    }

    public class IntegerUpDown : NumericUpDown<int>
    {
        protected override bool TryParse(string text, out int value) => int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value);
        protected override int Add(int value, int step, int sign) => value + sign * step;
        protected override int One => 1;
    }

    public class DoubleUpDown : NumericUpDown<double>
    {
        protected override bool TryParse(string text, out double value) => double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value);
        protected override double Add(double value, double step, int sign) => value + sign * step;
        protected override double One => 1d;
    }
}

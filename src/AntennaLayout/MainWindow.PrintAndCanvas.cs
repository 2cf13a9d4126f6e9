/*
 * Builds a printable preview form and keeps the design canvas sized and scaled to the window.
 * BuildFormRows and BuildPreviewSection append rows to a caller's eight-column Grid. The form rows
 * come from AddFieldRow, and which ones appear depends on the hasSr200A, hasSr200, hasOtherArea,
 * hasSr100 and hasNonSr100 flags and the current language. The preview section copies DesignCanvas
 * through XAML, shrinks it to a fixed frame and puts it next to a list from BuildAntennaRows. The
 * fitting methods size a canvas to the window's rendered size less fixed margins and return the
 * scale. RescaleItem uses the ScaleModel.OldScale shared through a control's Tag to move that
 * control to a new scale, then stores the new scale.
 */
using EasyWxDesign;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Image = System.Windows.Controls.Image;

namespace AntennaLayout
{

    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        #region 打印预览
        /// <summary>
        /// 绘制表格
        /// </summary>
        /// <param name="ge"></param>
        private void BuildFormRows(Grid ge)
        {
            #region 1.数据部分
            // This first rowHeight row holds nothing and only adds space above the heading placed
            // on the next row.
            ge.RowDefinitions.Add(new RowDefinition()
            {
                Height = rowHeight,
            });
            ge.RowDefinitions.Add(new RowDefinition()
            {
                Height = rowHeight,
            });
            // The heading is centered across all eight columns of the caller's grid.
            TextBlock nn = CreateTextBlock(DesignState.LookupResource(StringResolver.Resolve(1491296629)));
            nn.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            Grid.SetColumnSpan(nn, 8);
            // Count - 1 is the index of the row just added, so every element in this file is
            // placed only after its row definition exists.
            Grid.SetRow(nn, ge.RowDefinitions.Count - 1);
            ge.Children.Add(nn);

            ge.RowDefinitions.Add(new RowDefinition()
            {
                Height = rowHeight,
            });
            nn = CreateTextBlock(DesignState.LookupResource(StringResolver.Resolve(1491303123)));
            nn.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            Grid.SetRow(nn, ge.RowDefinitions.Count - 1);
            Grid.SetColumnSpan(nn, 8);
            ge.Children.Add(nn);
            // A 5-pixel spacer row; it gets no child.
            ge.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(5),
            });
            ge.RowDefinitions.Add(new RowDefinition()
            {
                Height = rowHeight,
            });
            // Underlined line that wraps LabelOne.Text between two looked-up texts, starting at
            // column 1 and spanning the remaining seven columns.
            nn = CreateTextBlock(DesignState.LookupResource(StringResolver.Resolve(1491303104)) + LabelOne.Text + DesignState.LookupResource(StringResolver.Resolve(1491302839)));
            nn.TextDecorations = TextDecorations.Underline;
            Grid.SetRow(nn, ge.RowDefinitions.Count - 1);
            Grid.SetColumn(nn, 1);
            Grid.SetColumnSpan(nn, 7);
            ge.Children.Add(nn);
            ge.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(5),
            });
            // When both hasSr200A and hasSr200 are set, the count rows are written once, here,
            // with the extra first input of each sum included.
            if (hasSr200A)
            {
                string gg;

                gg = DesignState.LookupResource(StringResolver.Resolve(1491303153));
                // IsChecked is a bool?, so an unchecked or indeterminate box leaves the looked-up
                // label untranslated.
                gg = ConfirmCheckBox.IsChecked == true ? TranslateForward(gg) : gg;
                // An empty or null FirstLabel.Text is replaced by a fixed resolved string that,
                // unlike the other cell texts, is not passed through LookupResource.
                AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491303142)), gg, string.IsNullOrEmpty(FirstLabel.Text) ? StringResolver.Resolve(1491302862) : FirstLabel.Text, DesignState.LookupResource(StringResolver.Resolve(1491302935)));

                gg = DesignState.LookupResource(StringResolver.Resolve(1491302916));
                gg = ConfirmCheckBox.IsChecked == true ? TranslateForward(gg) : gg;
                AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491302965)), gg, string.IsNullOrEmpty(HeightLabel.Text) ? StringResolver.Resolve(1491302862) : HeightLabel.Text, DesignState.LookupResource(StringResolver.Resolve(1491302935)));

                gg = DesignState.LookupResource(StringResolver.Resolve(1491302954));
                gg = ConfirmCheckBox.IsChecked == true ? TranslateForward(gg) : gg;
                AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491303003)), gg, string.IsNullOrEmpty(DepthLabel.Text) ? StringResolver.Resolve(1491302862) : DepthLabel.Text, DesignState.LookupResource(StringResolver.Resolve(1491302935)));
                AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491302984)), DesignState.LookupResource(StringResolver.Resolve(1491303033)), string.IsNullOrEmpty(FourthLabel.Text) ? StringResolver.Resolve(1491302862) : FourthLabel.Text, DesignState.LookupResource(StringResolver.Resolve(1491302935)));
                // SumValues skips null inputs, so the values 3, null and 4 print as "7".
                AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491303022)), DesignState.LookupResource(StringResolver.Resolve(1491303327)), SumValues(new int?[] { IntegerInputOne.Value, CountInput1.Value, IntegerInputTwentyOne.Value }), DesignState.LookupResource(StringResolver.Resolve(1491302839)));
                AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491303308)), DesignState.LookupResource(StringResolver.Resolve(1491303357)), SumValues(new int?[] { IntegerInputTwo.Value, CountInput2.Value, IntegerInputTwentyTwo.Value }), DesignState.LookupResource(StringResolver.Resolve(1491302839)));

                // The next four count rows are printed only when the language is not English.
                if (DesignState.GetLanguage() != DesignState.Language.English)
                {
                    AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491303346)), DesignState.LookupResource(StringResolver.Resolve(1491303331)), SumValues(new int?[] { IntegerInputThree.Value, CountInput3.Value, IntegerInputTwentyThree.Value }), DesignState.LookupResource(StringResolver.Resolve(1491302839)));
                    AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491303376)), DesignState.LookupResource(StringResolver.Resolve(1491303361)), SumValues(new int?[] { IntegerInputFour.Value, CountInput4.Value, IntegerInputTwentyFour.Value }), DesignState.LookupResource(StringResolver.Resolve(1491302839)));
                    AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491303414)), DesignState.LookupResource(StringResolver.Resolve(1491303399)), SumValues(new int?[] { IntegerInputFive.Value, CountInput5.Value, IntegerInputTwentyFive.Value }), DesignState.LookupResource(StringResolver.Resolve(1491302935)));
                    // This sum takes two inputs where its neighbours take three.
                    AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491303188)), DesignState.LookupResource(StringResolver.Resolve(1491303173)), SumValues(new int?[] { IntegerInputSix.Value, CountInput6.Value }), DesignState.LookupResource(StringResolver.Resolve(1491302935)));
                }

                // With a single null input SumValues returns "0", so this row shows 0 rather than
                // the placeholder used for empty labels.
                AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491303226)), DesignState.LookupResource(StringResolver.Resolve(1491303211)), SumValues(new int?[] { IntegerInputSeven.Value }), DesignState.LookupResource(StringResolver.Resolve(1491302935)));
                AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491303256)), DesignState.LookupResource(StringResolver.Resolve(1491303241)), SumValues(new int?[] { IntegerInputEight.Value }), DesignState.LookupResource(StringResolver.Resolve(1491302935)));
                AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491303294)), DesignState.LookupResource(StringResolver.Resolve(1491303279)), SumValues(new int?[] { IntegerInputNine.Value }), DesignState.LookupResource(StringResolver.Resolve(1491302935)));
                AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491303580)), DesignState.LookupResource(StringResolver.Resolve(1491303565)), SumValues(new int?[] { IntegerInputTen.Value, CountInput7.Value, IntegerInputTwentySix.Value }), DesignState.LookupResource(StringResolver.Resolve(1491302935)));
            }
            // The four label rows here use the same first-column keys as the hasSr200A block but
            // different second-column keys and other source labels.
            if (hasSr200)
            {
                AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491303142)), DesignState.LookupResource(StringResolver.Resolve(1491303554)), string.IsNullOrEmpty(FirstValueLabel.Text) ? StringResolver.Resolve(1491302862) : FirstValueLabel.Text, DesignState.LookupResource(StringResolver.Resolve(1491302935)));
                AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491302965)), DesignState.LookupResource(StringResolver.Resolve(1491303603)), string.IsNullOrEmpty(InfoLabelTwo.Text) ? StringResolver.Resolve(1491302862) : InfoLabelTwo.Text, DesignState.LookupResource(StringResolver.Resolve(1491302935)));
                AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491303003)), DesignState.LookupResource(StringResolver.Resolve(1491303584)), string.IsNullOrEmpty(InfoLabelThree.Text) ? StringResolver.Resolve(1491302862) : InfoLabelThree.Text, DesignState.LookupResource(StringResolver.Resolve(1491302935)));
                AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491302984)), DesignState.LookupResource(StringResolver.Resolve(1491303633)), string.IsNullOrEmpty(FourthValueLabel.Text) ? StringResolver.Resolve(1491302862) : FourthValueLabel.Text, DesignState.LookupResource(StringResolver.Resolve(1491302935)));
                // Count rows are added here only when hasSr200A did not already add them, which
                // keeps them from appearing twice.
                if (!hasSr200A)
                {
                    // Without hasSr200A these sums leave out the IntegerInputOne-to-Five series
                    // and add only the CountInput and IntegerInputTwentyX values.
                    AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491303022)), DesignState.LookupResource(StringResolver.Resolve(1491303327)), SumValues(new int?[] { CountInput1.Value, IntegerInputTwentyOne.Value }), DesignState.LookupResource(StringResolver.Resolve(1491302839)));
                    AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491303308)), DesignState.LookupResource(StringResolver.Resolve(1491303357)), SumValues(new int?[] { CountInput2.Value, IntegerInputTwentyTwo.Value }), DesignState.LookupResource(StringResolver.Resolve(1491302839)));
                    if (DesignState.GetLanguage() != DesignState.Language.English)
                    {
                        AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491303346)), DesignState.LookupResource(StringResolver.Resolve(1491303331)), SumValues(new int?[] { CountInput3.Value, IntegerInputTwentyThree.Value }), DesignState.LookupResource(StringResolver.Resolve(1491302839)));
                        AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491303376)), DesignState.LookupResource(StringResolver.Resolve(1491303361)), SumValues(new int?[] { CountInput4.Value, IntegerInputTwentyFour.Value }), DesignState.LookupResource(StringResolver.Resolve(1491302839)));
                        AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491303414)), DesignState.LookupResource(StringResolver.Resolve(1491303399)), SumValues(new int?[] { CountInput5.Value, IntegerInputTwentyFive.Value }), DesignState.LookupResource(StringResolver.Resolve(1491302935)));
                        // A single nullable value is shown directly, so null gives the placeholder
                        // here instead of "0".
                        AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491303188)), DesignState.LookupResource(StringResolver.Resolve(1491303173)), !CountInput6.Value.HasValue ? StringResolver.Resolve(1491302862) : CountInput6.Value.ToString(), DesignState.LookupResource(StringResolver.Resolve(1491302935)));
                    }
                    AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491303580)), DesignState.LookupResource(StringResolver.Resolve(1491303565)), SumValues(new int?[] { CountInput7.Value, IntegerInputTwentySix.Value }), DesignState.LookupResource(StringResolver.Resolve(1491302935)));
                }
            }
            // This row is added once for either SR200 flag, and only outside English.
            if (hasSr200A || hasSr200)
            {
                if (DesignState.GetLanguage() != DesignState.Language.English)
                {
                    AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491303622)), DesignState.LookupResource(StringResolver.Resolve(1491303671)), !CountInput8.Value.HasValue ? StringResolver.Resolve(1491302862) : CountInput8.Value.ToString(), DesignState.LookupResource(StringResolver.Resolve(1491302935)));
                }
            }
            // hasSr100 and hasNonSr100 can both be true; each then adds a pair of rows sharing the
            // first-column key 1491303652 but with different second-column text.
            if (hasOtherArea)
            {
                if (hasSr100)
                {
                    AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491303652)), DesignState.LookupResource(StringResolver.Resolve(1491303445)), !CountInput9.Value.HasValue ? StringResolver.Resolve(1491302862) : CountInput9.Value.ToString(), DesignState.LookupResource(StringResolver.Resolve(1491302935)));
                    AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491303434)), DesignState.LookupResource(StringResolver.Resolve(1491303483)), string.IsNullOrEmpty(InfoLabelFive.Text) ? StringResolver.Resolve(1491302862) : InfoLabelFive.Text, DesignState.LookupResource(StringResolver.Resolve(1491302935)));
                }
                if (hasNonSr100)
                {
                    AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491303652)), DesignState.LookupResource(StringResolver.Resolve(1491303464)), !CountInput10.Value.HasValue ? StringResolver.Resolve(1491302862) : CountInput10.Value.ToString(), DesignState.LookupResource(StringResolver.Resolve(1491302935)));
                    AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491303434)), DesignState.LookupResource(StringResolver.Resolve(1491303513)), string.IsNullOrEmpty(InfoLabelSix.Text) ? StringResolver.Resolve(1491302862) : InfoLabelSix.Text, DesignState.LookupResource(StringResolver.Resolve(1491302935)));
                }
                // When neither SR200 flag is set, the count rows show only the IntegerInputTwentyX
                // values.
                if (!hasSr200 && !hasSr200A)
                {
                    // Null here prints the placeholder, while the SumValues rows below print "0"
                    // for a null input.
                    AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491303022)), DesignState.LookupResource(StringResolver.Resolve(1491303327)), !IntegerInputTwentyOne.Value.HasValue ? StringResolver.Resolve(1491302862) : IntegerInputTwentyOne.Value.ToString(), DesignState.LookupResource(StringResolver.Resolve(1491302839)));
                    AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491303308)), DesignState.LookupResource(StringResolver.Resolve(1491303357)), !IntegerInputTwentyTwo.Value.HasValue ? StringResolver.Resolve(1491302862) : IntegerInputTwentyTwo.Value.ToString(), DesignState.LookupResource(StringResolver.Resolve(1491302839)));
                    if (hasNonSr100)
                    {
                        // These three rows appear in this branch only for hasNonSr100.
                        AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491303346)), DesignState.LookupResource(StringResolver.Resolve(1491303331)), SumValues(new int?[] { IntegerInputTwentyThree.Value }), DesignState.LookupResource(StringResolver.Resolve(1491302839)));
                        AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491303376)), DesignState.LookupResource(StringResolver.Resolve(1491303361)), SumValues(new int?[] { IntegerInputTwentyFour.Value }), DesignState.LookupResource(StringResolver.Resolve(1491302839)));
                        AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491303414)), DesignState.LookupResource(StringResolver.Resolve(1491303399)), SumValues(new int?[] { IntegerInputTwentyFive.Value }), DesignState.LookupResource(StringResolver.Resolve(1491302935)));
                    }
                    AddFieldRow(ge, DesignState.LookupResource(StringResolver.Resolve(1491303580)), DesignState.LookupResource(StringResolver.Resolve(1491303565)), !IntegerInputTwentySix.Value.HasValue ? StringResolver.Resolve(1491302862) : IntegerInputTwentySix.Value.ToString(), DesignState.LookupResource(StringResolver.Resolve(1491302935)));
                }
            }
            // A blank rowHeight row closes the data section.
            ge.RowDefinitions.Add(new RowDefinition()
            {
                Height = rowHeight,
            });
            #endregion
            #region 2.处理签字处
            // The signature line is added only for non-English output.
            if (DesignState.GetLanguage() != DesignState.Language.English)
            {
                ge.RowDefinitions.Add(new RowDefinition()
                {
                    Height = rowHeight,
                });
                // The underlined text wraps LabelTwelve.Text, is bold at size 20, and is
                // right-aligned inside a span of columns 0 to 6.
                TextBlock mn = new TextBlock()
                {
                    Text = DesignState.LookupResource(StringResolver.Resolve(1491303502)) + LabelTwelve.Text + DesignState.LookupResource(StringResolver.Resolve(1491303551)),
                    FontSize = 20,
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                    TextDecorations = TextDecorations.Underline,
                    FontWeight = FontWeights.Bold
                };
                Grid.SetRow(mn, ge.RowDefinitions.Count - 1);
                Grid.SetColumnSpan(mn, 7);
                ge.Children.Add(mn);
            }
            #endregion
        }
        /// <summary>
        /// Adds up the values that are present and returns the total as text; an empty array or one
        /// with only nulls gives "0".
        /// </summary>
        private string SumValues(int?[] vals)
        {
            int ys = 0;
            foreach (int? vv in vals)
            {
                if (vv.HasValue)
                {
                    ys += Convert.ToInt32(vv);
                }
            }
            return ys.ToString();
        }
        /// <summary>
        /// 绘制图片
        /// </summary>
        /// <param name="ge"></param>
        private void BuildPreviewSection(Grid ge)
        {
            #region 1.数据部分
            // Heading row for the picture section, underlined and set at column 1 across seven
            // columns like the form's title line.
            ge.RowDefinitions.Add(new RowDefinition()
            {
                Height = rowHeight,
            });
            TextBlock tt = CreateTextBlock(DesignState.LookupResource(StringResolver.Resolve(1491303532)));
            tt.TextDecorations = TextDecorations.Underline;
            Grid.SetRow(tt, ge.RowDefinitions.Count - 1);
            Grid.SetColumn(tt, 1);
            Grid.SetColumnSpan(tt, 7);
            ge.Children.Add(tt);

            // A 10-pixel gap between the heading and the picture.
            ge.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(10),
            });
            // A RowDefinition with no Height is a star row, so the picture area takes whatever
            // height is left.
            ge.RowDefinitions.Add(new RowDefinition());
            // The 750-wide frame splits into a star column that gets 550 and a fixed 200 column
            // for the side list.
            Grid gr = new Grid()
            {
                Width = 750,
                Height = 475,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                VerticalAlignment = System.Windows.VerticalAlignment.Top,
            };
            gr.ColumnDefinitions.Add(new ColumnDefinition());
            gr.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = new GridLength(200)
            });

            // The left border leaves out its right edge because the right-hand border draws that
            // line.
            Border br = new Border()
            {
                Width = 550,
                Height = 475,
                BorderBrush = Brushes.Black,
                BorderThickness = new Thickness(1, 1, 0, 1),
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                VerticalAlignment = System.Windows.VerticalAlignment.Center
            };
            // 生成新的图片并进行复制
            ImageSource bmp = null;
            // First throws InvalidOperationException when DesignCanvas has no Image child.
            Image srcIm = DesignCanvas.Children.OfType<Image>().First();
            //克隆图片
            bmp = srcIm.Source?.Clone();
            // The source is cleared before XamlWriter.Save so the bitmap is not serialized with
            // the canvas. Both the copy and the on-screen image get the cloned source afterwards.
            srcIm.Source = null;
            // Round-tripping through XAML gives a separate copy of the canvas that can be changed
            // and given a new parent without touching the on-screen DesignCanvas.
            Canvas cas = XamlReader.Parse(XamlWriter.Save(DesignCanvas)) as Canvas;
            // Positions of ContentControls to drop from the copy; children that are not
            // ContentControls, such as the Image, are kept.
            List<int> childIndexes = new List<int>();
            //遍历子控件
            for (int i = 0; i < cas.Children.Count; i++)
            {
                UIElement child = cas.Children[i];
                if (child is ContentControl cc)
                {
                    if (cc.Tag != null && cc.Tag is AreaModel)
                    {
                        // Only ContentControls tagged with an AreaModel stay in the copy, redrawn
                        // with the template found under this resource key; every other
                        // ContentControl is removed.
                        cc.Template = this.FindResource(StringResolver.Resolve(1491302458)) as ControlTemplate;
                    }
                    else
                    {
                        childIndexes.Add(i);
                    }
                }
            }
            //由于集合修改后会失效，将节点对应编号集合后倒序删除，否则会报超出范围异常
            for (int j = childIndexes.Count - 1; j >= 0; j--)
            {
                // With indexes [2, 5], removing 5 first leaves index 2 still pointing at the right
                // child.
                cas.Children.RemoveAt(childIndexes[j]);
            }
            // Within the copy, the first Image gets the cloned bitmap, since its source was saved
            // as null.
            cas.Children.OfType<Image>().First().Source = bmp;
            srcIm.Source = bmp;

            // Fits the copy inside a 545 by 470 area, a few pixels inside the 550 by 475 border,
            // and never enlarges it. For example, a 1090 by 700 canvas gives min(0.5, 0.67) = 0.5.
            // This needs the canvas's explicit Width and Height, which the fitting methods below
            // assign.
            double rt = Math.Min(545 / cas.Width, 470 / cas.Height);
            rt = rt < 1 ? rt : 1;
            // A RenderTransform only scales the drawing; layout still uses the copied canvas's own
            // Width and Height.
            cas.RenderTransform = new ScaleTransform(rt, rt);
            br.Child = cas;
            gr.Children.Add(br);

            //right
            br = new Border()
            {
                BorderBrush = Brushes.Black,
                BorderThickness = new Thickness(1),
            };

            StackPanel sp = new StackPanel();
            // The right-hand column is filled by BuildAntennaRows, called with false.
            BuildAntennaRows(sp, false);
            br.Child = sp;
            Grid.SetColumn(br, 1);
            gr.Children.Add(br);

            // The whole picture frame goes into the star row added above and spans all eight
            // columns.
            Grid.SetRow(gr, ge.RowDefinitions.Count - 1);
            Grid.SetColumnSpan(gr, 8);
            ge.Children.Add(gr);
            #endregion
        }
        /// <summary>
        /// Read-only form row: the value column is a TextBlock, not an editable TextBox.
        /// </summary>
        private void AddFieldRow(Grid ge, string dwn, string dwo, string dwp, string dwq)
        {
            AddFieldRowCore(ge, dwn, dwo, dwp, dwq, false);
        }
        /// <summary>
        /// Adds one row with four cells: dwn in column 2, dwo in column 3, dwp right-aligned in
        /// column 4, and dwq left-aligned in column 6, with column 5 left empty. When dwr is true
        /// the value cell is a TextBox showing dwp instead of a TextBlock.
        /// </summary>
        private void AddFieldRowCore(Grid ge, string dwn, string dwo, string dwp, string dwq, bool dwr)
        {
            ge.RowDefinitions.Add(new RowDefinition()
            {
                Height = rowHeight,
            });
            // Index of the row just added; all four cells share it.
            int dqw = (ge.RowDefinitions.Count - 1);
            TextBlock ts = CreateTextBlock(dwn);
            Grid.SetRow(ts, dqw);
            Grid.SetColumn(ts, 2);
            ge.Children.Add(ts);
            ts = CreateTextBlock(dwo);
            Grid.SetRow(ts, dqw);
            Grid.SetColumn(ts, 3);
            ge.Children.Add(ts);
            if (dwr)
            {
                TextBox dqx = new TextBox()
                {
                    Text = dwp,
                    FontSize = 14,
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                    VerticalAlignment = System.Windows.VerticalAlignment.Center,
                    BorderBrush = Brushes.Black,
                };
                Grid.SetRow(dqx, dqw);
                Grid.SetColumn(dqx, 4);
                ge.Children.Add(dqx);
            }
            else
            {
                ts = CreateTextBlock(dwp);
                ts.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                Grid.SetRow(ts, dqw);
                Grid.SetColumn(ts, 4);
                ge.Children.Add(ts);
            }

            ts = CreateTextBlock(dwq);
            ts.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            Grid.SetRow(ts, dqw);
            Grid.SetColumn(ts, 6);
            ge.Children.Add(ts);
        }
        /// <summary>
        /// Common 14-point, vertically centered text cell; callers change the horizontal alignment
        /// or decorations as needed.
        /// </summary>
        private TextBlock CreateTextBlock(string tc)
        {
            return new TextBlock()
            {
                Text = tc,
                FontSize = 14,
                VerticalAlignment = System.Windows.VerticalAlignment.Center,
            };
        }
        /// <summary>
        /// Any change of selection marks the design as modified; an exception from that is shown in
        /// a message box instead of being raised.
        /// </summary>
        private void OnSelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                DesignState.IsModified = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        //创建打印文件夹
        private string CreateHiddenTempDirectory(string fw)
        {
            // The name is fw plus a resolved string plus a non-negative random integer. If that
            // directory already exists, the method calls itself again to draw a new number until
            // it finds a free name, then creates the directory and returns its path.
            string fo = fw + StringResolver.Resolve(1491296269) + new Random().Next().ToString();
            if (Directory.Exists(fo))
            {
                return CreateHiddenTempDirectory(fw);
            }
            Directory.CreateDirectory(fo);
            // SetAttributes replaces the directory's attributes, so Hidden becomes its only
            // attribute.
            File.SetAttributes(fo, FileAttributes.Hidden);
            return fo;
        }
        #endregion

        #region canvas设置一定大小缩放
        /// <summary>
        /// Img图片适应窗口可用区域大小
        /// </summary>
        /// <param name="tc"></param>
        /// <param name="bmp"></param>
        /// <returns></returns>
        private double FitCanvasToImage(Canvas tc, BitmapImage bmp)
        {
            // With add false and a null bmp, the image already on the canvas is measured instead
            // of being replaced.
            return FitCanvasToImageWithOptions(tc, bmp, false);
        }
        //是否添加图片
        private double FitCanvasToImageWithOptions(Canvas tc, BitmapImage bmp, bool add)
        {
            // The scale starts at 1, so an image that already fits is shown at natural size and
            // never enlarged.
            double rt = 1;
            bool onlyNews = false;
            Image img = tc.Children.OfType<Image>().First();
            if (img == null)
            {
                return rt;
            }
            // With no bitmap given and add false, the current source is reused. onlyNews marks a
            // source that is not a BitmapImage, which is then measured through img.Source below.
            // In every other case the given bmp becomes the source, even a null one when add is
            // true.
            if (!add && bmp == null)
            {
                bmp = img.Source as BitmapImage;
                onlyNews = bmp == null && img.Source != null;
            }
            else
            {
                img.Source = bmp;
            }
            double tw, th;
            // The available area is the window's rendered size less 278 in width and 230 in
            // height.
            tw = this.ActualWidth - 278;
            th = this.ActualHeight - 230;
            if (bmp != null)
            {
                // For an available 1000 by 600 and a 2000 by 800 bitmap, rw = 0.5 and rh = 0.75,
                // so rt = 0.5 and the canvas becomes 1000 by 400.
                double rw = tw / bmp.Width;
                double rh = th / bmp.Height;
                if (rw < 1 || rh < 1)
                {
                    rt = Math.Min(rw, rh);
                }
                // While gridVisible is set and the first ContentControl carries a ScaleModel, its
                // stored OldScale replaces the fitted scale. The canvas is then sized exactly to
                // the bitmap at that scale, even if this exceeds the available area, so placed
                // controls stay in line with the image.
                if (gridVisible)
                {
                    ContentControl cc = tc.Children.OfType<ContentControl>().FirstOrDefault();
                    if (cc != null && cc.Tag is ScaleModel)
                    {
                        rt = (cc.Tag as ScaleModel).OldScale;
                        tw = bmp.Width * rt;
                        th = bmp.Height * rt;
                    }
                }
                // The canvas shrinks to the scaled image on each side where the image is smaller
                // than the available area.
                if (bmp.Width * rt < tw)
                {
                    tw = bmp.Width * rt;
                }
                if (bmp.Height * rt < th)
                {
                    th = bmp.Height * rt;
                }
            }
            // A source that is not a BitmapImage gets the same fitting from img.Source.Width and
            // Height, without the ScaleModel override.
            if (onlyNews)
            {
                double rw = tw / img.Source.Width;
                double rh = th / img.Source.Height;
                if (rw < 1 || rh < 1)
                {
                    rt = Math.Min(rw, rh);
                }
                if (img.Source.Width * rt < tw)
                {
                    tw = img.Source.Width * rt;
                }
                if (img.Source.Height * rt < th)
                {
                    th = img.Source.Height * rt;
                }
            }
            //缩放处理
            img.RenderTransform = new ScaleTransform(rt, rt);
            // These explicit sizes are what BuildPreviewSection later divides by when it fits its
            // copy of the canvas.
            tc.Width = tw;
            tc.Height = th;
            // Callers get the scale applied to the image, or 1 when there is no source.
            return rt;
        }
        /// <summary>
        /// 根据img的大小调整canvas大小
        /// </summary>
        /// <param name="tc"></param>
        /// <param name="img"></param>
        private double ApplyImageScale(Canvas tc, Image img, BitmapSource iimage)
        {
            // Same fitting as above for a bitmap passed in directly, without the ScaleModel
            // override; a null iimage leaves scale 1 and makes the canvas fill the whole available
            // area.
            double tw = this.ActualWidth - 278;
            double th = this.ActualHeight - 230;
            double rt = 1;
            if (iimage != null)
            {
                double rw = tw / iimage.Width;
                double rh = th / iimage.Height;
                if (rw < 1 || rh < 1)
                {
                    rt = Math.Min(rw, rh);
                }
                if (iimage.Width * rt < tw)
                {
                    tw = iimage.Width * rt;
                }
                if (iimage.Height * rt < th)
                {
                    th = iimage.Height * rt;
                }
            }
            //缩放处理
            img.RenderTransform = new ScaleTransform(rt, rt);
            tc.Width = tw;
            tc.Height = th;
            return rt;
        }
        #endregion

        #region 处理控件位置缩放
        /// <summary>
        /// Only the first ContentControl whose Tag is a ScaleModel is moved, using the
        /// rendered-offset path; with no such control nothing changes.
        /// </summary>
        private void RescaleDesignItems(Canvas tc, double newScale)
        {
            var ccs = tc.Children.OfType<ContentControl>();
            ContentControl cc = null;
            foreach (var tt in ccs)
            {
                if (tt.Tag != null && tt.Tag is ScaleModel)
                {
                    cc = tt;
                    RescaleItem(tc, cc, newScale, false);
                    return;
                }
            }
        }

        /// <summary>
        /// 按新比例调整控件位置
        /// </summary>
        /// <param name="tc"></param>
        /// <param name="cc"></param>
        /// <param name="newScale"></param>
        /// <param name="suit"></param>
        private void RescaleItem(Canvas tc, ContentControl cc, double newScale, bool suit)
        {
            // First throws when the canvas has no Image child.
            Image img = tc.Children.OfType<Image>().First();
            if (img == null)
            {
                return;
            }
            if (img.Source != null)
            {
                //tc为模板并且添加了图片 
                ScaleModel sm = cc.Tag as ScaleModel;
                // When an image is present, a control without a ScaleModel is left where it is.
                if (sm != null)
                {
                    // The position is divided by the old scale and multiplied by the new one: Left
                    // 100 at OldScale 0.5 becomes 100 / 0.5 * 0.8 = 160 for newScale 0.8.
                    if (suit)//按编辑图片适应空间情况修改
                    {
                        Canvas.SetLeft(cc, Canvas.GetLeft(cc) / sm.OldScale * newScale);
                        Canvas.SetTop(cc, Canvas.GetTop(cc) / sm.OldScale * newScale);

                    }
                    else//还原设定的规格，不损坏原来的
                    {
                        // GetOffset reads the position found by the last layout pass, so this
                        // works even when Canvas.Left and Top were never set, in which case
                        // GetLeft and GetTop would return NaN.
                        Vector nn = VisualTreeHelper.GetOffset(cc);
                        Canvas.SetLeft(cc, nn.X / sm.OldScale * newScale);
                        Canvas.SetTop(cc, nn.Y / sm.OldScale * newScale);
                    }
                    // Stored after the move so the next call starts from this scale; calling again
                    // with the same newScale leaves the position unchanged.
                    sm.OldScale = newScale;
                }
            }
            else
            {
                // Without an image, the ratio compares the Width and Height now set on the canvas
                // with its size from the last layout pass: Width 800 and ActualWidth 1000 give
                // 0.8, so Left 200 becomes 160.
                if (suit)//按编辑图片适应空间情况修改
                {
                    double rateW = tc.Width / tc.ActualWidth;
                    double rateH = tc.Height / tc.ActualHeight;
                    Canvas.SetLeft(cc, Canvas.GetLeft(cc) * rateW);
                    Canvas.SetTop(cc, Canvas.GetTop(cc) * rateH);
                }
                else//还原设定的规格，不损坏原来的
                {
                    // Same ratios as the branch above, applied to the control's rendered offset
                    // instead of its attached Canvas.Left and Top.
                    double rateW = tc.Width / tc.ActualWidth;
                    double rateH = tc.Height / tc.ActualHeight;
                    Vector nn = VisualTreeHelper.GetOffset(cc);
                    Canvas.SetLeft(cc, nn.X * rateW);
                    Canvas.SetTop(cc, nn.Y * rateH);
                }
            }
        }
        #endregion
    }
}

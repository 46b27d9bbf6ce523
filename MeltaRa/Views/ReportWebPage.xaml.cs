	/*
	 * Shows one shaft-alignment report twice over: as HTML in a WebView and, on request, as a
	 * one-page A4 PDF drawn with PdfSharpCore. Both renderings read the same SolmedexReport held in
	 * _report, and both use the picture path that LoadAll stores in _imageSource. The PDF is only
	 * correct once LoadAll has finished. OnAppearing rebuilds the picture and the HTML each time
	 * the page is shown. The toolbar menu in MenuCommand leads to editing, PDF export, the "save
	 * as" overlay (closed by the two label tap handlers) or back to measuring.
	 */
	using System;
	using System.Threading.Tasks;
	using System.IO;
	using System.Collections.Generic;
	using System.Text.RegularExpressions;	
	using System.Net;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	using SolmedexLibrary;
	using MeltaRa.Models;
	using PdfSharp.Xamarin.Forms;
	using PdfSharp.Xamarin.Forms.Contracts;
	using PdfSharpCore;
	using PdfSharpCore.Drawing;
	using PdfSharpCore.Fonts;
	using PdfSharpCore.Pdf;

	namespace MeltaRa.Views
	{
		[XamlCompilation(XamlCompilationOptions.Compile)]
		public partial class ReportWebPage : ContentPage
		{
			/// <summary>
			/// The report that every rendering reads. Save As changes its FileName, and the PDF
			/// takes its own file name from that property.
			/// </summary>
			private SolmedexReport _report;
			/// <summary>
			/// Path or URL of the generated picture, set by LoadAll. The HTML uses it as an img src
			/// and CreatePdf opens it with XImage.FromFile, so the PDF depends on LoadAll having
			/// completed first.
			/// </summary>
			private string _imageSource;

			/// <summary>
			/// Builds a new, unsaved report from the current global settings and the Bluetooth
			/// device selected at that moment.
			/// </summary>
			public ReportWebPage()
			{
				InitializeComponent();
				// Comment is filled with a fixed literal that contains line breaks.
				_report = new SolmedexReport
				{
					Date = DateTime.Now,
					InitialValues = StaticSettings.InitialValues,
					Operator = StaticSettings.Operator,
					SelectedDevice = BluetoothUtils.SelectedDevice,
					Comment = "Текст для теста. \nПросто так текст. ничего не значит. чтобы был........\n fdfsdfsdfsdfsfds\n sfsdf sdssssssssssssssssssss sdfsdfsdf sdfsdfsd fsdfsd fsdf sdfsd fsdfsdf sd fsdf dsf sdfsfsdfsdf fdsfdsfsdf sdfsdfsdfsdf sdfsdfsdfsdf sdfsdfsdfsdf sdfsdfsdffsdsf\nqqqqqqqqqqqqqqqqqqqqqqqqqq"
				};
				// StartResult gets empty side results, so the "upon detection" cells show default
				// values. FinalResult stays null, so the "after correction" cells come out blank
				// and have no status icons.
				_report.StartResult = new SolmedexResult { Horizontal = new SolmedexSideResult(), Vertical = new SolmedexSideResult() };
				// The default file name is an eight-digit date, an underscore and a six-digit
				// time, so names made at different seconds differ and sort in time order.
				_report.FileName = _report.Date.ToString("yyyyMMdd_HHmmss");
				// Both constructors add the same single menu item, and it opens the action sheet
				// in MenuCommand.
				ToolbarItems.Add(
					new ToolbarItem
					{
						Command = new Command(() => MenuCommand()),
						Icon = "menu.png",
						Priority = 0,
						Text = "menu"
					});
			}
			/// <summary>
			/// Shows an existing report. The caller's instance is kept, so later Save As and Edit
			/// work on that object.
			/// </summary>
			public ReportWebPage(SolmedexReport report)
			{
				InitializeComponent();
				// Nothing is defaulted here. Any null parts of the report just give empty cells,
				// because every read below uses null-conditional access.
				_report = report;
				ToolbarItems.Add(
					new ToolbarItem
					{
						Command = new Command(() => MenuCommand()),
						Icon = "menu.png",
						Priority = 0,
						Text = "menu"
					});
			}

			/// <summary>
			/// Runs each time the page becomes visible, including when the user comes back from
			/// EditReportPage, so edits made there show up in the HTML.
			/// </summary>
			protected override void OnAppearing()
			{
				base.OnAppearing();
				// Not awaited, because LoadAll is async void. Its errors are reported by its own
				// alert and never reach this method.
				LoadAll();
			}
			/// <summary>
			/// Picks the status icon URL for the HTML table: null gives an empty src, true gives
			/// the "done" asset and false the "delete" asset. The asset URL comes from the
			/// platform's IFileExplorer service.
			/// </summary>
			private static string GetImg(bool? isOk)
			{
				if (isOk == null)
					return string.Empty;
				else if (isOk.Value)
					return DependencyService.Get<IFileExplorer>().GetAssetImgUrl("done.png");
				else
					return DependencyService.Get<IFileExplorer>().GetAssetImgUrl("delete.png");
			}
			/// <summary>
			/// Builds the picture first and only then the HTML, because the HTML embeds
			/// _imageSource. Any exception from either step is shown to the user in an alert.
			/// </summary>
			private async void LoadAll()
			{
				try
				{
					// The picture is made on a thread-pool thread from the report's InitialValues.
					// The await returns before LoadHtml sets the WebView source.
					_imageSource = await Task.Run<string>(() => FileExplorer.CreateReportImage(_report.InitialValues));
					LoadHtml();
				}
				catch (Exception exc)
				{
					await DisplayAlert(Resource.Exception, exc.Message, Resource.Cancel);
				}
			}
			/// <summary>
			/// Replaces the WebView content with freshly formatted HTML. The HTML is built through
			/// the ReportHtml property, so every call reflects the report's current state.
			/// </summary>
			private async void LoadHtml()
			{
				try
				{
					WebViewReport.Source = new HtmlWebViewSource() { Html = ReportHtml };
				}
				catch (Exception exc)
				{
					await DisplayAlert(Resource.Exception, exc.Message, Resource.Cancel);
				}
			}
			/// <summary>
			/// Shows the menu and acts on the chosen item. Cancel, or tapping outside the sheet,
			/// matches no branch and does nothing.
			/// </summary>
			private async void MenuCommand()
			{
				string action = await DisplayActionSheet(Resource.File, Resource.Cancel, null,
					Resource.Edit, Resource.SharePdf, Resource.SaveAs, Resource.ContinueReport);
				if (action == Resource.Edit)
				{
					// The same report object is passed to the editor. The HTML is refreshed right
					// after the push returns, and again by OnAppearing when this page shows once
					// more.
					await Navigation.PushAsync(new EditReportPage(_report));
					LoadHtml();
				}
				else if (action == Resource.SharePdf)
				{
					// CreatePdf returns null after it has already shown its own error, so the
					// location alert appears only when a file was written.
					var resultPath = CreatePdf();
					if (!string.IsNullOrWhiteSpace(resultPath))
						await DisplayAlert(Resource.FileLocation, resultPath, "OK");
				}
				else if (action == Resource.SaveAs)
				{
					// Opens the file-name overlay and disables the scroll view behind it. Both are
					// reset by LabelOk_Tapped or LabelCancel_Tapped.
					FrameSaveAs.IsVisible = true;
					ScrollMain.IsEnabled = false;
				}
				else if (action == Resource.ContinueReport)
				{
					// Measuring can only resume with a device and initial values, so a report
					// missing either one leaves the menu choice without effect.
					if (_report.SelectedDevice == null || _report.InitialValues == null)
						return;
					//Лучше не получается
					if (Application.Current.MainPage is MasterDetailPage master)
					{
						master.Detail = new NavigationPage(new LiteMeasurementPage(_report));
						master.IsPresented = false;
					}
				}
			}
			/// <summary>
			/// Draws the whole report onto one A4 page with a running y coordinate in points, saves
			/// it as FileName.pdf in the public PDF folder and returns the full path. On any
			/// exception it shows an alert and returns null. Nothing checks for page overflow, so a
			/// long comment pushes the results table further down the page.
			/// </summary>
			private string CreatePdf()
			{
				try
				{
					// The PDF library is initialised with the platform handler on every export,
					// before any font is created below.
					PDFManager.Init(DependencyService.Get<IPDFHandler>(), null);
					// Three fonts come from the resolver's default family. Their Height values set
					// every row height and every step of y below.
					var font14bold = new XFont(GlobalFontSettings.FontResolver.DefaultFontName, 14, XFontStyle.Bold);
					var font12normal = new XFont(GlobalFontSettings.FontResolver.DefaultFontName, 12, XFontStyle.Regular);
					var font12bold = new XFont(GlobalFontSettings.FontResolver.DefaultFontName, 12, XFontStyle.Bold);
					// x stays at the left margin for the whole page. Columns are placed by adding
					// fractions of content_Width to it.
					var page_margin_left = 20d;
					var x = page_margin_left;
					var page_margin_top = 20d;
					var y = page_margin_top;
					// Gap in points added between lines. It is added twice between label/value
					// groups.
					var border = 2;
					using (var document = new PdfDocument())
					{
						var page = document.AddPage();
						page.Size = PageSize.A4;
						// A4 is about 595 points wide, so content_Width is about 555 with 20-point
						// margins on each side.
						var content_Width = page.Width - page_margin_left * 2;
						var pageHeight = page.Height;

						using (XGraphics gfx = XGraphics.FromPdfPage(page))
						{
							// Fills the page with white before drawing anything else.
							gfx.DrawRectangle(XBrushes.White, new XRect(0, 0, page.Width, page.Height));
							gfx.DrawString(
								$"{Resource.ShaftAlignmentReport}", font14bold, XBrushes.Black, new XRect(x, y, content_Width, font14bold.Height), XStringFormats.Center);
							y += font14bold.Height;
							y += border;
							y += border;
							// yImg marks the top of the left-hand header block. The picture in the
							// right half starts here and is sized to the block's height.
							var yImg = y;

							gfx.DrawString(
								$"{Resource.Date}", font12bold, XBrushes.Black, new XRect(x, y, content_Width/2, font12bold.Height), XStringFormats.BottomLeft);
							y += font12bold.Height;
							y += border;
							gfx.DrawString(
								$"{_report?.Date}", font12normal, XBrushes.Black, new XRect(x, y, content_Width/2, font12normal.Height), XStringFormats.BottomLeft);
							y += font12normal.Height;
							y += border;
							y += border;
							gfx.DrawString(
								$"{Resource.CompanyName}", font12bold, XBrushes.Black, new XRect(x, y, content_Width / 2, font12bold.Height), XStringFormats.BottomLeft);
							y += font12bold.Height;
							y += border;
							gfx.DrawString(
								$"{_report?.Operator?.CompanyName}", font12normal, XBrushes.Black, new XRect(x, y, content_Width / 2, font12normal.Height), XStringFormats.BottomLeft);
							y += font12normal.Height;
							y += border;
							y += border;
							gfx.DrawString(
								$"{Resource.Operator}", font12bold, XBrushes.Black, new XRect(x, y, content_Width / 2, font12bold.Height), XStringFormats.BottomLeft);
							y += font12bold.Height;
							y += border;
							gfx.DrawString(
								$"{_report?.Operator?.Name}", font12normal, XBrushes.Black, new XRect(x, y, content_Width / 2, font12normal.Height), XStringFormats.BottomLeft);
							y += font12normal.Height;
							y += border;
							y += border;
							gfx.DrawString(
								$"{Resource.MachineIdentifier}", font12bold, XBrushes.Black, new XRect(x, y, content_Width / 2, font12bold.Height), XStringFormats.BottomLeft);
							y += font12bold.Height;
							y += border;
							gfx.DrawString(
								$"{_report?.InitialValues?.IdEngine}", font12normal, XBrushes.Black, new XRect(x, y, content_Width / 2, font12normal.Height), XStringFormats.BottomLeft);
							y += font12normal.Height;
							var y1 = y;
							// The picture must fit both the right half of the page minus a 5-point
							// gap and the height of the header block. The larger of the two shrink
							// ratios wins, which keeps the aspect ratio.
							using (XImage img = XImage.FromFile(_imageSource))
							{
								var ratio = img.PointWidth / (content_Width / 2 - 5);
								// Example: for a 545 by 400 point picture, a width limit of 272.5
								// and a block height of 100, the width ratio is 2 and the height
								// ratio is 4. The ratio 4 is used, giving a 136.25 by 100 picture.
								if (ratio < (img.PointHeight / (y - yImg)))
									ratio = (img.PointHeight / (y - yImg));
								gfx.DrawImage(
									img,
									x + content_Width/2 +5, yImg,
									img.PointWidth / ratio, img.PointHeight / ratio);
							}
							y += border;
							y += border;
							gfx.DrawString(
								$"{Resource.Tolerances}", font12bold, XBrushes.Black, new XRect(x, y, content_Width / 2, font12bold.Height), XStringFormats.BottomLeft);
							y += font12bold.Height;
							y += border;

							var penofLines = new XPen(XColors.Black);
							// These six lines frame the tolerance values as a two-by-two grid. The
							// header row is a bold line plus border tall and the value row a
							// normal line plus border tall: three horizontal lines, plus vertical
							// lines at the left edge, the middle and the right edge.
							gfx.DrawLine(penofLines, x, y,
								x + content_Width, y);
							gfx.DrawLine(penofLines, x, 
								y + font12bold.Height + border,
								x + content_Width, 
								y + font12bold.Height + border);
							gfx.DrawLine(penofLines, x, 
								y + font12bold.Height + border + font12normal.Height + border,
								x + content_Width, 
								y + font12bold.Height + border + font12normal.Height + border);
							gfx.DrawLine(penofLines, x, 
								y,
								x, 
								y + font12bold.Height + border + font12normal.Height + border);
							gfx.DrawLine(penofLines, x + content_Width/2, 
								y,
								x + content_Width/2, 
								y + font12bold.Height + border + font12normal.Height + border);
							gfx.DrawLine(penofLines, x + content_Width, 
								y,
								x + content_Width, 
								y + font12bold.Height + border + font12normal.Height + border);

							// Each header and value is centred in its half of the grid drawn just
							// above.
							gfx.DrawString(
								$"{Resource.AngularError}", font12bold, XBrushes.Black, new XRect(x, y, content_Width / 2, font12bold.Height), XStringFormats.Center);
							gfx.DrawString(
								$"{Resource.OffsetError}", font12bold, XBrushes.Black, new XRect(x + content_Width / 2, y, content_Width / 2, font12bold.Height), XStringFormats.Center);
							y += font12bold.Height;
							y += border;
							gfx.DrawString(
								$"{_report?.InitialValues?.AngularError}", font12normal, XBrushes.Black, new XRect(x, y, content_Width / 2, font12normal.Height), XStringFormats.Center);
							gfx.DrawString(
								$"{_report?.InitialValues?.OffsetError}", font12normal, XBrushes.Black, new XRect(x + content_Width / 2, y, content_Width / 2, font12normal.Height), XStringFormats.Center);
							y += font12normal.Height;
							y += border;
							y += border;
							gfx.DrawString(
								$"{Resource.Comment}", font12bold, XBrushes.Black, new XRect(x, y, content_Width, font12bold.Height), XStringFormats.BottomLeft);
							y += font12bold.Height;
							y += border;
							// The string interpolation turns a null report or comment into an
							// empty string, so the regex never gets null.
							var comment = $"{_report?.Comment}";
							// Every run of whitespace, line breaks included, becomes one space.
							// The PDF comment is therefore a single paragraph, wrapped only by
							// width, while the HTML keeps the text as encoded.
							comment = Regex.Replace(comment, @"\s+", " ");
							// One output line per wrapped piece. Each drawn line moves y down by a
							// normal line plus border.
							var commentStrings = SplitText(content_Width, gfx, font12normal, comment);
							foreach (var str in commentStrings)
							{
								gfx.DrawString(
									$"{str}", font12normal, XBrushes.Black, new XRect(x, y, content_Width, font12normal.Height), XStringFormats.BottomLeft);
								y += font12normal.Height;
								y += border;
							}

							y += border;
							var serialStr = $"{Resource.DeviceSerialAddress}";
							// The serial label is measured so that the value can start right after
							// it on the same line and use the remaining width.
							var widthSN = gfx.MeasureString(serialStr, font12bold).Width;
							gfx.DrawString(
								$"{serialStr}", font12bold, XBrushes.Black, new XRect(x, y, widthSN, font12bold.Height), XStringFormats.BottomLeft);
							gfx.DrawString(
								$"{_report?.SelectedDevice?.AddressString}", font12normal, XBrushes.Black, new XRect(x + widthSN, y, content_Width - widthSN, font12normal.Height), XStringFormats.BottomLeft);
							y += font12normal.Height;
							// The page margin is reused as the vertical gap before the results
							// section.
							y += page_margin_top;
							gfx.DrawString(
								$"{Resource.Result}", font14bold, XBrushes.Black, new XRect(x, y, content_Width, font14bold.Height), XStringFormats.Center);
							y += font14bold.Height;
							y += border;
							y += border;
							// The results table uses five equal columns: labels in the first
							// fifth, "upon detection" vertical and horizontal in the next two,
							// "after correction" vertical and horizontal in the last two. The
							// group headers each span two fifths.
							gfx.DrawRectangle(XPens.Black, XBrushes.Transparent, new XRect(x + content_Width / 5, y, 2 * content_Width / 5, font12normal.Height));
							gfx.DrawString(
								$"{Resource.UponDetection}", font12normal, XBrushes.Black, new XRect(x + content_Width / 5 + 1, y, 2 * content_Width / 5, font12normal.Height), XStringFormats.Center);
							gfx.DrawRectangle(XPens.Black, XBrushes.Transparent, new XRect(x + 3*content_Width / 5, y, 2 * content_Width / 5, font12normal.Height));
							gfx.DrawString(
								$"{Resource.AfterCorrection}", font12normal, XBrushes.Black, new XRect(x + 3 * content_Width / 5 + 1, y, 2 * content_Width / 5, font12normal.Height), XStringFormats.Center);
							y += font12normal.Height;
							// The second header row names the side for each of the four value
							// columns.
							gfx.DrawRectangle(XPens.Black, XBrushes.Transparent, new XRect(x + content_Width / 5, y, content_Width / 5, font12normal.Height));
							gfx.DrawString(
								$"{Resource.Vertical}", font12normal, XBrushes.Black, new XRect(x + content_Width / 5 + 1, y, content_Width / 5, font12normal.Height), XStringFormats.Center);
							gfx.DrawRectangle(XPens.Black, XBrushes.Transparent, new XRect(x + 2 * content_Width / 5, y, content_Width / 5, font12normal.Height));
							gfx.DrawString(
								$"{Resource.Horizontal}", font12normal, XBrushes.Black, new XRect(x + 2*content_Width / 5 + 1, y, content_Width / 5, font12normal.Height), XStringFormats.Center);
							gfx.DrawRectangle(XPens.Black, XBrushes.Transparent, new XRect(x + 3 * content_Width / 5, y, content_Width / 5, font12normal.Height));
							gfx.DrawString(
								$"{Resource.Vertical}", font12normal, XBrushes.Black, new XRect(x + 3 * content_Width / 5 + 1, y, content_Width / 5, font12normal.Height), XStringFormats.Center);
							gfx.DrawRectangle(XPens.Black, XBrushes.Transparent, new XRect(x + 4 * content_Width / 5, y, content_Width / 5, font12normal.Height));
							gfx.DrawString(
								$"{Resource.Horizontal}", font12normal, XBrushes.Black, new XRect(x + 4 * content_Width / 5 + 1, y, content_Width / 5, font12normal.Height), XStringFormats.Center);
							y += font12normal.Height;

							// Angle row, one line tall. Values use two decimals, and a null result
							// prints as an empty cell.
							gfx.DrawRectangle(XPens.Black, XBrushes.Transparent, new XRect(x, y, content_Width / 5, font12normal.Height));
							gfx.DrawString(
								$"{Resource.Angle}, °", font12normal, XBrushes.Black, new XRect(x + 1, y, content_Width / 5, font12normal.Height), XStringFormats.BottomLeft);
							gfx.DrawString(
								$"{_report?.StartResult?.Vertical?.Angle:0.00}", font12normal, XBrushes.Black, new XRect(x + content_Width / 5 + 1, y, content_Width / 5, font12normal.Height), XStringFormats.BottomLeft);
							// The status icon is right-aligned at the right edge of the value's
							// cell, here the column's start plus one fifth, which is the left edge
							// of the next column. Each cell's border is drawn after the icon of
							// the cell to its left.
							DrawImg(x + 2 * content_Width / 5, y, gfx, font12normal.Height, _report?.StartResult?.Vertical?.IsAngleOk);
							gfx.DrawRectangle(XPens.Black, XBrushes.Transparent, new XRect(x + content_Width / 5, y, content_Width / 5, font12normal.Height));
							gfx.DrawString(
								$"{_report?.StartResult?.Horizontal?.Angle:0.00}", font12normal, XBrushes.Black, new XRect(x + 2 * content_Width / 5 + 1, y, content_Width / 5, font12normal.Height), XStringFormats.BottomLeft);
							DrawImg(x + 3 * content_Width / 5, y, gfx, font12normal.Height, _report?.StartResult?.Horizontal?.IsAngleOk);
							gfx.DrawRectangle(XPens.Black, XBrushes.Transparent, new XRect(x + 2 * content_Width / 5, y, content_Width / 5, font12normal.Height));
							gfx.DrawString(
								$"{_report?.FinalResult?.Vertical?.Angle:0.00}", font12normal, XBrushes.Black, new XRect(x + 3 * content_Width / 5 + 1, y, content_Width / 5, font12normal.Height), XStringFormats.BottomLeft);
							DrawImg(x + 4 * content_Width / 5, y, gfx, font12normal.Height, _report?.FinalResult?.Vertical?.IsAngleOk);
							gfx.DrawRectangle(XPens.Black, XBrushes.Transparent, new XRect(x + 3 * content_Width / 5, y, content_Width / 5, font12normal.Height));
							gfx.DrawString(
								$"{_report?.FinalResult?.Horizontal?.Angle:0.00}", font12normal, XBrushes.Black, new XRect(x + 4 * content_Width / 5 + 1, y, content_Width / 5, font12normal.Height), XStringFormats.BottomLeft);
							DrawImg(x + content_Width, y, gfx, font12normal.Height, _report?.FinalResult?.Horizontal?.IsAngleOk);
							gfx.DrawRectangle(XPens.Black, XBrushes.Transparent, new XRect(x + 4 * content_Width / 5, y, content_Width / 5, font12normal.Height));
							y += font12normal.Height;

							// The offset, front and back rows are two lines tall: the label and
							// its unit are drawn on two lines in the first column, and the values
							// are vertically centred.
							gfx.DrawRectangle(XPens.Black, XBrushes.Transparent, new XRect(x, y, content_Width / 5, 2*font12normal.Height));
							gfx.DrawString(
								$"{Resource.Offset},", font12normal, XBrushes.Black, new XRect(x + 1, y, content_Width / 5, font12normal.Height), XStringFormats.BottomLeft);
							gfx.DrawString(
								$"{Resource.mkm}", font12normal, XBrushes.Black, new XRect(x + 1, y + font12normal.Height, content_Width / 5, font12normal.Height), XStringFormats.BottomLeft);
							// Offsets and the shift rows are rounded to whole numbers by the "0"
							// format.
							gfx.DrawString(
								$"{_report?.StartResult?.Vertical?.Offset:0}", font12normal, XBrushes.Black, new XRect(x + content_Width / 5 + 1, y, content_Width / 5, 2*font12normal.Height), XStringFormats.CenterLeft);
							// The icon is moved down half a line so that the one-line-high image
							// sits roughly in the middle of the two-line cell.
							DrawImg(x + 2*content_Width / 5, y +  font12normal.Height / 2, gfx, font12normal.Height, _report?.StartResult?.Vertical?.IsOffsetOk);
							gfx.DrawRectangle(XPens.Black, XBrushes.Transparent, new XRect(x + content_Width / 5, y, content_Width / 5, 2 * font12normal.Height));
							gfx.DrawString(
								$"{_report?.StartResult?.Horizontal?.Offset:0}", font12normal, XBrushes.Black, new XRect(x + 2 * content_Width / 5 + 1, y, content_Width / 5, 2 * font12normal.Height), XStringFormats.CenterLeft);
							DrawImg(x + 3 * content_Width / 5, y + font12normal.Height / 2, gfx, font12normal.Height, _report?.StartResult?.Horizontal?.IsOffsetOk);
							gfx.DrawRectangle(XPens.Black, XBrushes.Transparent, new XRect(x + 2 * content_Width / 5, y, content_Width / 5, 2 * font12normal.Height));
							gfx.DrawString(
								$"{_report?.FinalResult?.Vertical?.Offset:0}", font12normal, XBrushes.Black, new XRect(x + 3 * content_Width / 5 + 1, y, content_Width / 5, 2 * font12normal.Height), XStringFormats.CenterLeft);
							DrawImg(x + 4 * content_Width / 5, y + font12normal.Height / 2, gfx, font12normal.Height, _report?.FinalResult?.Vertical?.IsOffsetOk);
							gfx.DrawRectangle(XPens.Black, XBrushes.Transparent, new XRect(x + 3 * content_Width / 5, y, content_Width / 5, 2 * font12normal.Height));
							gfx.DrawString(
								$"{_report?.FinalResult?.Horizontal?.Offset:0}", font12normal, XBrushes.Black, new XRect(x + 4 * content_Width / 5 + 1, y, content_Width / 5, 2 * font12normal.Height), XStringFormats.CenterLeft);
							DrawImg(x + content_Width, y + font12normal.Height / 2, gfx, font12normal.Height, _report?.FinalResult?.Horizontal?.IsOffsetOk);
							gfx.DrawRectangle(XPens.Black, XBrushes.Transparent, new XRect(x + 4 * content_Width / 5, y, content_Width / 5, 2 * font12normal.Height));
							// Moves y past the two-line row.
							y += font12normal.Height;
							y += font12normal.Height;

							// The front and back rows show no status icons, only values.
							gfx.DrawRectangle(XPens.Black, XBrushes.Transparent, new XRect(x, y, content_Width / 5, 2 * font12normal.Height));
							gfx.DrawString(
								$"{Resource.Front},", font12normal, XBrushes.Black, new XRect(x + 1, y, content_Width / 5, font12normal.Height), XStringFormats.BottomLeft);
							gfx.DrawString(
								$"{Resource.mkm}", font12normal, XBrushes.Black, new XRect(x + 1, y + font12normal.Height, content_Width / 5, font12normal.Height), XStringFormats.BottomLeft);
							gfx.DrawRectangle(XPens.Black, XBrushes.Transparent, new XRect(x + content_Width / 5, y, content_Width / 5, 2 * font12normal.Height));
							gfx.DrawString(
								$"{_report?.StartResult?.Vertical?.Shift0:0}", font12normal, XBrushes.Black, new XRect(x + content_Width / 5 + 1, y, content_Width / 5, 2 * font12normal.Height), XStringFormats.CenterLeft);
							gfx.DrawRectangle(XPens.Black, XBrushes.Transparent, new XRect(x + 2 * content_Width / 5, y, content_Width / 5, 2 * font12normal.Height));
							gfx.DrawString(
								$"{_report?.StartResult?.Horizontal?.Shift0:0}", font12normal, XBrushes.Black, new XRect(x + 2 * content_Width / 5 + 1, y, content_Width / 5, 2 * font12normal.Height), XStringFormats.CenterLeft);
							gfx.DrawRectangle(XPens.Black, XBrushes.Transparent, new XRect(x + 3 * content_Width / 5, y, content_Width / 5, 2 * font12normal.Height));
							gfx.DrawString(
								$"{_report?.FinalResult?.Vertical?.Shift0:0}", font12normal, XBrushes.Black, new XRect(x + 3 * content_Width / 5 + 1, y, content_Width / 5, 2 * font12normal.Height), XStringFormats.CenterLeft);
							gfx.DrawRectangle(XPens.Black, XBrushes.Transparent, new XRect(x + 4 * content_Width / 5, y, content_Width / 5, 2 * font12normal.Height));
							gfx.DrawString(
								$"{_report?.FinalResult?.Horizontal?.Shift0:0}", font12normal, XBrushes.Black, new XRect(x + 4 * content_Width / 5 + 1, y, content_Width / 5, 2 * font12normal.Height), XStringFormats.CenterLeft);
							y += font12normal.Height;
							y += font12normal.Height;

							gfx.DrawRectangle(XPens.Black, XBrushes.Transparent, new XRect(x, y, content_Width / 5, 2 * font12normal.Height));
							gfx.DrawString(
								$"{Resource.Back},", font12normal, XBrushes.Black, new XRect(x + 1, y, content_Width / 5, font12normal.Height), XStringFormats.BottomLeft);
							gfx.DrawString(
								$"{Resource.mkm}", font12normal, XBrushes.Black, new XRect(x + 1, y + font12normal.Height, content_Width / 5, font12normal.Height), XStringFormats.BottomLeft);
							gfx.DrawRectangle(XPens.Black, XBrushes.Transparent, new XRect(x + content_Width / 5, y, content_Width / 5, 2 * font12normal.Height));
							gfx.DrawString(
								$"{_report?.StartResult?.Vertical?.Shift1:0}", font12normal, XBrushes.Black, new XRect(x + content_Width / 5 + 1, y, content_Width / 5, 2 * font12normal.Height), XStringFormats.CenterLeft);
							gfx.DrawRectangle(XPens.Black, XBrushes.Transparent, new XRect(x + 2 * content_Width / 5, y, content_Width / 5, 2 * font12normal.Height));
							gfx.DrawString(
								$"{_report?.StartResult?.Horizontal?.Shift1:0}", font12normal, XBrushes.Black, new XRect(x + 2 * content_Width / 5 + 1, y, content_Width / 5, 2 * font12normal.Height), XStringFormats.CenterLeft);
							gfx.DrawRectangle(XPens.Black, XBrushes.Transparent, new XRect(x + 3 * content_Width / 5, y, content_Width / 5, 2 * font12normal.Height));
							gfx.DrawString(
								$"{_report?.FinalResult?.Vertical?.Shift1:0}", font12normal, XBrushes.Black, new XRect(x + 3 * content_Width / 5 + 1, y, content_Width / 5, 2 * font12normal.Height), XStringFormats.CenterLeft);
							gfx.DrawRectangle(XPens.Black, XBrushes.Transparent, new XRect(x + 4 * content_Width / 5, y, content_Width / 5, 2 * font12normal.Height));
							gfx.DrawString(
								$"{_report?.FinalResult?.Horizontal?.Shift1:0}", font12normal, XBrushes.Black, new XRect(x + 4 * content_Width / 5 + 1, y, content_Width / 5, 2 * font12normal.Height), XStringFormats.CenterLeft);


							// The signature block is anchored at the bottom of the page, 20 points
							// above the edge, whatever the height of the content. Long content can
							// therefore run into it.
							y = pageHeight - page_margin_left;
							//Рисуем линию для визы мастера
							var pen = new XPen(XColors.Black);
							// The line starts at the left margin and ends at an x of four tenths
							// of the content width.
							gfx.DrawLine(pen, x, y, 0.4 * content_Width, y);
							// y moves up so that the signature label sits above the line.
							y -= font12bold.Height;
							y -= border;
							y -= border;
							gfx.DrawString(
								$"{Resource.Sign}", font12bold, XBrushes.Black, new XRect(x, y, content_Width, font12bold.Height), XStringFormats.BottomLeft);

							//сохраняем

							var resultFileName = Path.Combine(FileExplorer.GetPublicPdfDirectory(),
								$"{_report.FileName}.pdf");
							// Saving inside the using blocks writes the page before the graphics
							// and the document are disposed. An existing file with the same report
							// name is written to that same path.
							document.Save(resultFileName);
							// The new path is handed to the platform's ScanFile service method.
							DependencyService.Get<IFileExplorer>().ScanFile(new string[] { resultFileName });
							return resultFileName;
						}
					}
				}
				catch (Exception exc)
				{
					// The alert is not awaited, so null is returned while the alert is still
					// showing.
					DisplayAlert(Resource.Exception, exc.Message, Resource.Cancel);
					return null;
				}

			}
			/// <summary>
			/// Draws the status icon for one cell, scaled so that its height equals fontHeight and
			/// placed so that its right edge is at x. A null status draws nothing.
			/// </summary>
			private void DrawImg(double x, double y, XGraphics gfx, double fontHeight, bool? isOk)
			{
				//Рисуем картинку
				if (isOk != null)
				{
					string fileName = "delete.png";
					if (isOk.Value)
						fileName = "done.png";
					using (XImage img = XImage.FromFile(fileName))
					{
						// Example: a 32 by 32 point icon with a 14-point font height gives a ratio
						// of about 2.29, so the icon is drawn 14 by 14 at x minus 14.
						var ratio = img.PointHeight / fontHeight;
						gfx.DrawImage(img, x - img.PointWidth / ratio, y, img.PointWidth / ratio, img.PointHeight / ratio);
					}
				}
			}
			/// <summary>
			/// Splits text at existing line breaks, wraps each line to width w with SplitLines,
			/// then splits the wrapped result again into separate strings. Empty text yields one
			/// empty string.
			/// </summary>
			private static List<string> SplitText(double w, XGraphics gfx, XFont font, string text)
			{
				string[] lines = Regex.Split(text, "\r\n|\r|\n");
				var result = new List<string>();
				foreach (var line in lines)
				{
					// SplitLines marks its breaks with "\n", and splitting on that again turns
					// each wrapped line into its own list item.
					result.AddRange(Regex.Split(SplitLines(w, gfx, font, line), "\r\n|\r|\n"));
				}
				return result;
			}
			/// <summary>
			/// Greedy word wrap. Words are dropped from the end until the rest fits in w, or until
			/// only one word is left. The remainder is wrapped recursively and joined with "\n".
			/// </summary>
			private static string SplitLines(double w, XGraphics gfx, XFont font, string text)
			{
				// Splitting on a single space turns any double spaces into empty words. CreatePdf
				// collapses whitespace first, so this does not happen there.
				var splitedMas = Regex.Split(text, " ");
				var count = splitedMas.Length;
				var overText = text;
				// A single word wider than w is kept whole on its own line, which stops the loop
				// and the recursion.
				while (count > 1 && gfx.MeasureString(overText, font).Width > w)
				{
					count--;
					Array.Resize(ref splitedMas, count);
					overText = string.Join(" ", splitedMas);
				}
				// The text changed only if words were dropped. The remainder then starts at index
				// count and always holds at least one word, so every recursion works on shorter
				// text.
				if (overText != text)
				{
					//Находим остаток
					splitedMas = Regex.Split(text, " ");
					// Example: "aa bb cc" where only "aa bb" fits gives count 2, a remainder of
					// "cc" and the result "aa bb\ncc".
					var splitedMas2 = new string[splitedMas.Length - count];
					Array.Copy(splitedMas, count, splitedMas2, 0, splitedMas2.Length);
					text = string.Join(" ", splitedMas2);
					overText = $"{overText}\n{SplitLines(w, gfx, font, text)}";
				}
				return overText;
			}
			/// <summary>
			/// Confirms the Save As overlay: writes the report under the entered name plus the
			/// report extension, remembers that name for later PDF exports and shows where the file
			/// went.
			/// </summary>
			private void LabelOk_Tapped(object sender, EventArgs e)
			{
				try
				{
					if (string.IsNullOrWhiteSpace(entryFileName.Text))
					{
						// The return still runs the finally block, so an empty name also closes
						// the overlay after the alert.
						DisplayAlert(Resource.EmptyFileName, Resource.EnterFileName, "OK");
						return;
					}
					//Сохраняем
					var fileName = FileExplorer.SavePublicReport($"{entryFileName.Text}.{FileExplorerHelper.ReportFileExtension}", _report);
					// FileName is updated only after the save call has returned without throwing,
					// so a failed save keeps the old name.
					_report.FileName = entryFileName.Text;
					DisplayAlert(Resource.FileLocation, fileName, "OK");
				}
				catch (Exception exc)
				{
					DisplayAlert("Exception", exc.Message, "Cancel");
				}
				finally
				{
					// Runs in every case, whether the save worked, failed or was refused for an
					// empty name. The overlay is hidden and scrolling is enabled again.
					FrameSaveAs.IsVisible = false;
					ScrollMain.IsEnabled = true;
				}
			}
			/// <summary>
			/// Closes the Save As overlay without saving, undoing what the Save As menu choice set.
			/// </summary>
			private void LabelCancel_Tapped(object sender, EventArgs e)
			{
				try
				{
					FrameSaveAs.IsVisible = false;
					ScrollMain.IsEnabled = true;
				}
				catch (Exception exc)
				{
					DisplayAlert(Resource.Exception, exc.Message, Resource.Cancel);
				}
			}
			/// <summary>
			/// Fills the HTML template on each read. The 59 arguments map in order to placeholders
			/// {0} to {58}, so adding a field means changing both lists at the same positions.
			/// </summary>
			private string ReportHtml
			{
				get
				{
					// User-entered text goes through HtmlText. Resource strings, the date, the
					// picture path and the numbers are inserted as they are, and the numbers get
					// their format specifiers from the template.
					return string.Format(_htmlTemplate, new object[]
					{
						Resource.ShaftAlignmentReport,
						Resource.Date, _report?.Date,
						Resource.CompanyName, HtmlText(_report?.Operator?.CompanyName),
						Resource.Operator, HtmlText(_report?.Operator?.Name),
						Resource.MachineIdentifier, HtmlText(_report?.InitialValues?.IdEngine),
						_imageSource,
						Resource.Tolerances,
						Resource.AngularError, Resource.OffsetError,
						HtmlText(_report?.InitialValues?.AngularError), HtmlText(_report?.InitialValues?.OffsetError),
						Resource.Comment, HtmlText(_report?.Comment),
						Resource.DeviceSerialAddress, HtmlText(_report?.SelectedDevice?.AddressString),
						Resource.Result,
						Resource.UponDetection, Resource.AfterCorrection,
						Resource.Vertical, Resource.Horizontal, Resource.Vertical, Resource.Horizontal,
						Resource.Angle, "°",
						_report?.StartResult?.Vertical?.Angle, GetImg(_report?.StartResult?.Vertical?.IsAngleOk),
						_report?.StartResult?.Horizontal?.Angle, GetImg(_report?.StartResult?.Horizontal?.IsAngleOk),
						_report?.FinalResult?.Vertical?.Angle, GetImg(_report?.FinalResult?.Vertical?.IsAngleOk),
						_report?.FinalResult?.Horizontal?.Angle, GetImg(_report?.FinalResult?.Horizontal?.IsAngleOk),
						Resource.Offset, Resource.mkm,
						_report?.StartResult?.Vertical?.Offset, GetImg(_report?.StartResult?.Vertical?.IsOffsetOk),
						_report?.StartResult?.Horizontal?.Offset, GetImg(_report?.StartResult?.Horizontal?.IsOffsetOk),
						_report?.FinalResult?.Vertical?.Offset, GetImg(_report?.FinalResult?.Vertical?.IsOffsetOk),
						_report?.FinalResult?.Horizontal?.Offset, GetImg(_report?.FinalResult?.Horizontal?.IsOffsetOk),
						Resource.Front, Resource.mkm,
						_report?.StartResult?.Vertical?.Shift0, _report?.StartResult?.Horizontal?.Shift0,
						_report?.FinalResult?.Vertical?.Shift0, _report?.FinalResult?.Horizontal?.Shift0,
						Resource.Back, Resource.mkm,
						_report?.StartResult?.Vertical?.Shift1, _report?.StartResult?.Horizontal?.Shift1,
						_report?.FinalResult?.Vertical?.Shift1, _report?.FinalResult?.Horizontal?.Shift1,
						Resource.Sign
					});
				}
			}
			/// <summary>
			/// Converts any value to a string, so null becomes empty, and then HTML-encodes it so
			/// that characters such as less-than and ampersand show as text.
			/// </summary>
			private static string HtmlText(object value)
			{
				return WebUtility.HtmlEncode(Convert.ToString(value));
			}
			/// <summary>
			/// Template for the whole report. Doubled braces in the style block are string.Format
			/// escapes that give single CSS braces. Angle cells use the "0.00" format and offset
			/// and shift cells use "0.", which rounds to a whole number. A null value formats as an
			/// empty cell.
			/// </summary>
			private static string _htmlTemplate = 
				"<html>"+
				"<head>" +
				"<style>" +
				"*{{font-size: 8pt}}" +
				"h2 {{font-size: 10pt}}" +
				"</style>" +
				"</head>" +
				"<body>" +
				"<h2 style=\"text-align: center;\">{0}</h2>" +
				"<table style = \"width: 100%; float: left; vertical-align: top;\" border=\"0\" cellpadding=\"0\" cellspacing=\"0\" >" +
					"<tbody>" +
					"<tr>" +
						"<td width=\"50%\">" +
							"<strong>{1}</strong><br/>" +
							"{2}" +
							"<p style=\"margin:0.4em 0 0 0\"><strong>{3}</strong><br/>" +
							"{4}</p>" +
							"<p style=\"margin:0.4em 0 0 0\"><strong>{5}</strong><br/>" +
							"{6}</p>" +
							"<p style=\"margin:0.4em 0 0.4em 0\"><strong>{7}</strong><br/>" +
							"{8}</p>" +
						"</td>" +
						"<td width=\"50%\" style=\"vertical-align: bottom;\">" +
							"<img style=\"width: 100%; decoding: async;\" src=\"{9}\"/>" +
						"</td>"+
					"</tr>" +
					"</tbody>" +
				"</table>" +
				"<p style=\"margin: 0.4em 0 0 0;\"><strong>{10}</strong></p>" +
				"<table style=\"width: 98%; vertical-align: top; float: left; margin: 0 0 0.4em 1%; border-collapse: collapse;\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">" +
					"<tbody>" +
					"<tr style =\"text-align:center\">" +
						"<td style=\"border-style: solid; border-width: 1px 1px 1px 1px; border-color: black;\" width=\"50%\">" +
							"<strong>{11}</strong>" +
						"</td>" +
						"<td style=\"vertical-align: top; border-style: solid; border-width: 1px 1px 1px 1px; border-color: black;\" width=\"50%\">" +
							"<strong>{12}</strong>" +
						"</td>" +
					"</tr>" +
					"<tr style=\"text-align:center\">" +
						"<td style=\"border-style: solid; border-width: 1px 1px 1px 1px; border-color: black;\" width=\"50%\">" +
							"{13}" +
						"</td>" +
						"<td style=\"vertical-align: top; border-style: solid; border-width: 1px 1px 1px 1px; border-color: black;\" width=\"50%\">" +
							"{14}" +
						"</td>" +
					"</tr>" +
					"</tbody>" +
				"</table>" +
				"<p style=\"margin: 0.4em 0 0 0;\"><strong>{15}</strong><br/>{16}</p>" +
				"<p style=\"margin: 0.4em 0 0 0;\"><strong>{17}</strong>&nbsp;&nbsp;{18}</p>" +
				"<h2 style=\"text-align: center;\">{19}</h2>" +
				//Таблица результатов выравнивания
				"<table style=\"width: 100%; vertical-align: top; float: left; border-collapse: collapse;\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">" +
					"<tbody>" +
					"<tr style=\"text-align: center;\" >" +
						"<td style=\"border: 0px solid;\" width=\"20%\">&nbsp;</td>" +
						"<td style=\"border-style: solid; border-width: 1px 2px 0px 1px; border-color: black;\" width=\"40%\" colspan=\"2\">{20}</td>" +
						"<td style=\"border-style: solid; border-width: 1px 1px 0px 1px; border-color: black;\" width=\"40%\"  colspan=\"2\">{21}</td>" +
					"</tr>" +
					"<tr style=\"text-align: center;\" >" +
						"<td style=\"border: 0px solid;\" width=\"20%\">&nbsp;</td>" +
						"<td style=\"border-style: solid; border-width: 1px 1px 0px 1px; border-color: black;\" width=\"20%\">{22}</td>" +
						"<td style=\"border-style: solid; border-width: 1px 2px 0px 1px; border-color: black;\" width=\"20%\">{23}</td>" +
						"<td style=\"border-style: solid; border-width: 1px 1px 0px 1px; border-color: black;\" width=\"20%\">{24}</td>" +
						"<td style=\"border-style: solid; border-width: 1px 1px 0px 1px; border-color: black;\" width=\"20%\">{25}</td>" +
					"</tr>" +
					"<tr style=\"text-align: left;\" >" +
						"<td style=\"border-style: solid; border-width: 1px 1px 0px 1px; border-color: black;\" width=\"20%\">{26}, {27}</td>" +
						"<td style=\"border-style: solid; border-width: 1px 1px 0px 1px; border-color: black;\" width=\"20%\">{28:0.00} <img style=\"height: 15; vertical-align: top; float: right; padding:0;\" src=\"{29}\"/></td>" +
						"<td style=\"border-style: solid; border-width: 1px 2px 0px 1px; border-color: black;\" width=\"20%\">{30:0.00} <img style=\"height: 15; vertical-align: top; float: right; padding:0;\" src=\"{31}\"/></td>" +
						"<td style=\"border-style: solid; border-width: 1px 1px 0px 1px; border-color: black;\" width=\"20%\">{32:0.00} <img style=\"height: 15; vertical-align: top; float: right; padding:0;\" src=\"{33}\"/></td>" +
						"<td style=\"border-style: solid; border-width: 1px 1px 0px 1px; border-color: black;\" width=\"20%\">{34:0.00} <img style=\"height: 15; vertical-align: top; float: right; padding:0;\" src=\"{35}\"/></td>" +
					"</tr>" +
					"<tr style=\"text-align: left;\" >" +
						"<td style=\"border-style: solid; border-width: 1px 1px 0px 1px; border-color: black;\" width=\"20%\">{36}, {37}</td>" +
						"<td style=\"border-style: solid; border-width: 1px 1px 0px 1px; border-color: black;\" width=\"20%\">{38:0.} <img style=\"height: 15; vertical-align: top; float: right; padding:0;\" src=\"{39}\"/></td>" +
						"<td style=\"border-style: solid; border-width: 1px 2px 0px 1px; border-color: black;\" width=\"20%\">{40:0.} <img style=\"height: 15; vertical-align: top; float: right; padding:0;\" src=\"{41}\"/></td>" +
						"<td style=\"border-style: solid; border-width: 1px 1px 0px 1px; border-color: black;\" width=\"20%\">{42:0.} <img style=\"height: 15; vertical-align: top; float: right; padding:0;\" src=\"{43}\"/></td>" +
						"<td style=\"border-style: solid; border-width: 1px 1px 0px 1px; border-color: black;\" width=\"20%\">{44:0.} <img style=\"height: 15; vertical-align: top; float: right; padding:0;\" src=\"{45}\"/></td>" +
					"</tr>" +
					"<tr style=\"text-align: left;\" >" +
						"<td style=\"border-style: solid; border-width: 1px 1px 0px 1px; border-color: black;\" width=\"20%\">{46}, {47}</td>" +
						"<td style=\"border-style: solid; border-width: 1px 1px 0px 1px; border-color: black;\" width=\"20%\">{48:0.}</td>" +
						"<td style=\"border-style: solid; border-width: 1px 2px 0px 1px; border-color: black;\" width=\"20%\">{49:0.}</td>" +
						"<td style=\"border-style: solid; border-width: 1px 1px 0px 1px; border-color: black;\" width=\"20%\">{50:0.}</td>" +
						"<td style=\"border-style: solid; border-width: 1px 1px 0px 1px; border-color: black;\" width=\"20%\">{51:0.}</td>" +
					"</tr>" +
					"<tr style=\"text-align: left;\" >" +
						"<td style=\"border-style: solid; border-width: 1px 1px 1px 1px; border-color: black;\" width=\"20%\">{52}, {53}</td>" +
						"<td style=\"border-style: solid; border-width: 1px 1px 1px 1px; border-color: black;\" width=\"20%\">{54:0.}</td>" +
						"<td style=\"border-style: solid; border-width: 1px 2px 1px 1px; border-color: black;\" width=\"20%\">{55:0.}</td>" +
						"<td style=\"border-style: solid; border-width: 1px 1px 1px 1px; border-color: black;\" width=\"20%\">{56:0.}</td>" +
						"<td style=\"border-style: solid; border-width: 1px 1px 1px 1px; border-color: black;\" width=\"20%\">{57:0.}</td>" +
					"</tr>" +
					"</tbody>" +
				"</table > " +
			//Подпись мастера
			"<br/>&nbsp;<br/>&nbsp;<br/>&nbsp;<br/>&nbsp;" +
			"<p style=\"margin: 0.4em 0 0 0;\">{58}<br/>___________________________</p>" +
			"</body>" +
			"</html> ";
		}
	}

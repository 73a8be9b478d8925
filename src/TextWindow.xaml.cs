/*
 * Shows one text file from Param.FilePath.TextPath in an editable rich text box and writes the
 * edited text back to the same file. The constructor reads the file and chooses the decoding by
 * whether its name contains CN. SaveBtn_Click uses that same rule when writing. The ListWindow
 * that opened this window stays hidden until BackBtn_Click makes it visible again, while
 * Close_Click ends the whole process.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace DRABEVIK
{
    /// <summary>
    /// TextWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TextWindow : Window
    {
        private ListWindow backWindow;
        private string filename = string.Empty;
        private string textpath = string.Empty;
        public TextWindow(ListWindow backWindow,string path)
        {
            InitializeComponent();


            
            this.backWindow = backWindow;
            FileName.Content = path;
            String contents = String.Empty;
            filename = path;
            // Full path built from TextPath, a backslash and the file name; both the read here and
            // SaveBtn_Click use it.
            textpath = Param.FilePath.TextPath + "\\" + path;
            // Names containing CN (case-sensitive) are read as UTF-8 explicitly; others go through
            // File.ReadAllText, which detects the encoding from a byte order mark and otherwise
            // reads UTF-8.
            if (path.Contains("CN"))
            {
                using (StreamReader sr = new StreamReader(textpath, Encoding.UTF8))
                {
                    contents = sr.ReadToEnd();
                }
            }
            else
            {
                contents = File.ReadAllText(textpath);
            }
            richTextBox.Document = new FlowDocument(new Paragraph(new Run(contents)));
            FlowDocument mcFlowDoc = new FlowDocument();
            Paragraph para = new Paragraph();
            Run fileText = new Run(contents);
            para.Inlines.Add(fileText);
            mcFlowDoc.Blocks.Add(para);
            // The final document holds one paragraph with the whole file as a single run.
            richTextBox.Document = mcFlowDoc;
        }

        /// <summary>
        /// 保存文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveBtn_Click(object sender, RoutedEventArgs e)
        {
            // Saving does nothing when the file has vanished from disk since it was opened.
            if (File.Exists(textpath))
            {
                TextRange textRange = new TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd);

                // Trim strips leading and trailing whitespace, including the line break that WPF
                // adds after the last paragraph.
                string str = textRange.Text.Trim();
                if (String.IsNullOrEmpty(str))
                {
                    return;
                }
                // The old file is deleted only after the content check, so saving an empty box
                // leaves the file as it was.
                File.Delete(textpath);
                // The first line gets a four-space indent. Example: box text ' hello ' is trimmed
                // to 'hello' and written as '    hello' followed by a line break.
                str = "    " + str;
                string TextContent = string.Empty;
                using (MemoryStream ms = new MemoryStream())
                {
                    textRange.Save(ms, DataFormats.Text);
                    ms.Seek(0, SeekOrigin.Begin);
                    StreamReader sr = new StreamReader(ms);
                    TextContent = sr.ReadToEnd();
                }
                if (filename.Contains("CN"))
                {
                    // Append mode is harmless because the file was just deleted, so this creates
                    // it anew; Encoding.UTF8 writes a byte order mark at its start.
                    using (StreamWriter stream = new StreamWriter(textpath, true, Encoding.UTF8))
                    {
                        stream.WriteLine(str);
                        stream.Close();
                    }
                }
                else
                {
                    // This constructor overwrites the file and writes UTF-8 without a byte order
                    // mark.
                    using (StreamWriter stream = new StreamWriter(textpath))
                    {
                        stream.WriteLine(str);

                        stream.Close();
                    }
                }
                 MessageBoxResult rs = MessageBox.Show("保存成功", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);

            }
            
        }
        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Close_Click(object sender, RoutedEventArgs e)
        {
           Environment.Exit(Environment.ExitCode);
        }
        /// <summary>
        /// 最小化窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PartMin_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }
        /// <summary>
        /// 鼠标左键移动窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }
        /// <summary>
        /// 回到列表主界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackBtn_Click(object sender, RoutedEventArgs e)
        {
            // Reveals the list window that was hidden on double-click; its rows are not reloaded,
            // so the dates it shows are from when it was loaded.
            backWindow.Visibility = Visibility.Visible;
            Close();
        }
    }
}

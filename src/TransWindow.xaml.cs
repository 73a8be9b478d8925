/*
 * Window that shows a transcribed text and its translation. The constructor fills the source box,
 * and Loaded starts a worker thread that calls Trans.GetTransText and posts the result back to the
 * UI thread. The target language is read from TransLanguage at load time, so it must be set before
 * the window is shown. Going back shows the STTWindow passed in again; the close button ends the
 * process.
 */
using DRABEVIK.Param;
using DRABEVIK.Tool;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace DRABEVIK
{
    /// <summary>
    /// TransWindow.xaml 的交互逻辑：显示转写文本及其译文
    /// </summary>
    public partial class TransWindow : Window
    {
        private STTWindow backWindow;
        /// <summary>
        /// Kept in a field so the worker thread started in Window_Loaded translates the text given
        /// to the constructor.
        /// </summary>
        private string text = string.Empty;

        public TransWindow(STTWindow sttWindow, string text)
        {
            InitializeComponent();
            backWindow = sttWindow;
            this.text = text;
            SourceText.Text = text;
        }

        /// <summary>
        /// 页面加载后在后台线程请求翻译
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            LanguageLabel.Content = "译为：" + TransLanguage.TraLanguageName;
            // The request blocks until the server answers, so it runs off the UI thread, and the
            // window stays usable meanwhile.
            Thread transThread = new Thread(delegate ()
            {
                string result = Trans.GetTransText(text);
                Console.WriteLine("trans>>{0}", result);
                // The TextBox may only be changed on its dispatcher thread.
                this.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    TransText.Text = result;
                }));
            });
            transThread.Start();
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            // Ends the whole process, including the hidden windows behind this one.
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
        /// 回到转写页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackBtn_Click(object sender, RoutedEventArgs e)
        {
            backWindow.Visibility = Visibility.Visible;
            Close();
        }
        /// <summary>
        /// 鼠标左键移动窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }
    }
}

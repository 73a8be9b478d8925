/*
 * Window that turns typed text into speech. The click handler trims the input and calls
 * TTS.GetAudio on a new thread so the window keeps responding during the request. The result is
 * posted back through the Dispatcher, which either shows the saved path and plays the MP3 in the
 * media element, or shows an error when the path is empty. backWindow is the MainWindow passed to
 * the constructor: going back makes it visible again and closes this window, while the close
 * button ends the whole process.
 */
using DRABEVIK.Tool;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace DRABEVIK
{
    /// <summary>
    /// TTSWindow.xaml 的交互逻辑：文字转语音
    /// </summary>
    public partial class TTSWindow : Window
    {
        /// <summary>
        /// MainWindow to show again on going back, taken from the constructor.
        /// </summary>
        private MainWindow backWindow;

        public TTSWindow(MainWindow mainWindow)
        {
            InitializeComponent();
            backWindow = mainWindow;
        }

        /// <summary>
        /// 合成语音：后台线程发送文字，完成后播放并显示保存位置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SynthBtn_Click(object sender, RoutedEventArgs e)
        {
            string text = InputText.Text.Trim();
            // Whitespace-only input trims to empty, so it is rejected here before any network
            // request is made.
            if (string.IsNullOrEmpty(text))
            {
                MessageBox.Show("请输入要合成的文字！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            SaveLabel.Content = "正在合成……";
            Thread ttsThread = new Thread(delegate ()
            {
                string path = TTS.GetAudio(text);
                Console.WriteLine("tts>>{0}", path);
                // Controls may only be changed on the dispatcher thread, so the outcome is posted
                // back with BeginInvoke instead of being set from the worker thread.
                this.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    // GetAudio returns an empty string on any failure and writes no file in that
                    // case, so an empty path means there is nothing to play.
                    if (string.IsNullOrEmpty(path))
                    {
                        SaveLabel.Content = string.Empty;
                        MessageBox.Show("语音合成失败，请重试", "提示", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                    SaveLabel.Content = "已保存到：" + path;
                    // GetAudio builds the path from TextPath, a folder under the program
                    // directory, so the path is absolute as UriKind.Absolute requires.
                    mediaElement.Source = new Uri(path, UriKind.Absolute);
                    mediaElement.Play();
                }));
            });
            ttsThread.Start();
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            // Exits the whole process, not only this window, so the hidden MainWindow goes too.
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
        /// 回到主页面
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
            // DragMove throws unless the left button is down, so other buttons are filtered out
            // first.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }
    }
}

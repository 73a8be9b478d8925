/*
 * Starts the app. It points the media player at FilePath.RecordFile, chooses the ffmpeg build for
 * the machine, and sets the access token that BaiduParam holds for later calls. From here the user
 * opens the file list, the text-to-speech window or a speech-to-text run. For speech-to-text it
 * clears the temp folder, checks the chosen audio with AudioData.GetAudioInfo, stores its path in
 * FilePath.RecordFile and starts backworker, whose completion hides this window and opens
 * STTWindow. The language combo box writes the chosen code and names into InitialLanguage.
 */
using DRABEVIK.Param;
using DRABEVIK.Tool;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DRABEVIK
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Its DoWork handler does nothing, so RunWorkerCompleted fires right after RunWorkerAsync,
        /// and the window switch runs on the UI thread that started it.
        /// </summary>
        private BackgroundWorker backworker = new BackgroundWorker();
        /// <summary>
        /// bool类型 判断是否选择了音频文件
        /// </summary>
        private bool selectStatus = false;
        /// <summary>
        /// string 类型 判断打开的文件路径
        /// </summary>
        private string filePath = string.Empty;

        /// <summary>
        /// 储存获取的AccessToken的值
        /// </summary>
        private string accessToken = string.Empty;
        public MainWindow()
        {
            InitializeComponent();
            // RecordFile must already hold an absolute path here, or the Uri constructor throws.
            mediaElement.Source = new Uri(FilePath.RecordFile, UriKind.Absolute);
            Console.WriteLine("Source = {0}",mediaElement.Source);
            // Picks ffmpeg\64 or ffmpeg\32 under binPath depending on FilePath.Is64Bit(); the
            // result goes into the shared FilePath.FfmpegPath.
            FilePath.FfmpegPath = FilePath.Is64Bit() ? FilePath.binPath + @"\ffmpeg\64\ffmpeg.exe" : FilePath.binPath + @"\ffmpeg\32\ffmpeg.exe";
            string[] texts = null;
            //判断文本是否存在 不存在调用接口获取 存在则判断是否过期
            if (!File.Exists("token.dat"))
            {
                // token.dat is read right after this call, so it has to exist by then or
                // ReadAllLines throws.
                accessToken = Token.GetStrAccess();
                texts = File.ReadAllLines("token.dat");

            }
            else
            {
                texts = File.ReadAllLines("token.dat");
                // token.dat holds the token on its first line and an integer on its second, which
                // is compared with Audiodeal.CurrentTimeToSecond(). Example: 1000 against 900
                // reuses the stored token; 1000 against 1200 fetches a new one. A non-numeric
                // second line makes Convert.ToInt32 throw, and a file with fewer than two lines
                // fails on the index.
                if (Convert.ToInt32(texts[1]) > Audiodeal.CurrentTimeToSecond())
                {
                    accessToken = texts[0];
                }
                else {
                    accessToken = Token.GetStrAccess();
                }
               
            }

          
            BaiduParam.APIAccessToken = accessToken;
            
            // Logs only whether a token is present and masks its value.
            Console.WriteLine("Token----{0}", string.IsNullOrEmpty(BaiduParam.APIAccessToken) ? string.Empty : "******");
            // Handlers are attached once here; RunWorkerAsync reuses this same worker for every
            // run.
            backworker.DoWork += BackgroundWorker_DoWork;
            backworker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;


        }
        #region MediaElement
        private void MediaElement_MediaOpened(object sender, RoutedEventArgs e)
        {
            Console.WriteLine("start {0}", mediaElement.NaturalDuration.TimeSpan.TotalSeconds);

        }

        private void MediaElement_MediaEnded(object sender, RoutedEventArgs e)
        {
            Console.WriteLine("end {0}", mediaElement.NaturalDuration.TimeSpan.TotalSeconds);

        }
        #endregion
        /// <summary>
        /// 窗口移动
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
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            // Exit ends the process, so hidden windows close with it.
            Environment.Exit(Environment.ExitCode);
        }
        /// <summary>
        /// 窗口最小化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Mini_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }
        /// <summary>
        /// 跳转页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToList_Click(object sender, RoutedEventArgs e)
        {
            // Hidden, not closed: ListWindow keeps this reference and shows it again from its back
            // button.
            Hide();
            ListWindow listWindow = new ListWindow(this);
            listWindow.Show();
        }
        /// <summary>
        /// 跳转文本转语音页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToTTS_Click(object sender, RoutedEventArgs e)
        {
            TTSWindow tTSWindow = new TTSWindow(this);
            Visibility = Visibility.Hidden;
            tTSWindow.Show();
        }
        /// <summary>
        /// 录音笔语音文件转文本并跳转到文本查看页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToSTT_Click(object sender, RoutedEventArgs e)
        {
            //打开文件 
            OpenFileDialog openfile = new OpenFileDialog()
            {
                InitialDirectory =Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                Filter = "音频文件|*.MP3;*.WAV;*.PCM"

            };
            bool? result = openfile.ShowDialog();
            if (result == true)
            {
                filePath =openfile.FileName;
                Console.WriteLine("open file = {0}", filePath);
                if (!string.IsNullOrEmpty(openfile.FileName))
                {
                    selectStatus = true;
                    filePath = openfile.FileName;                    
                    //清空缓存文件夹
                    if (!Directory.Exists(FilePath.TempPath))
                    {
                        Directory.CreateDirectory(FilePath.TempPath);
                    }
                    // Clears every file directly inside TempPath before each new file is
                    // processed; subfolders and their contents are left alone.
                    string[] files = Directory.GetFiles(FilePath.TempPath);
                    if (files.Length > 0)
                    {
                        for (int i = 0; i < files.Length; i++)
                        {
                            Console.WriteLine("tempFile>>{0}", files[i]);//显示temp文件下所有文件
                            File.Delete(files[i]);//删除temp文件下所有文件
                        }
                    }
                    // RecordFile is replaced only when GetAudioInfo accepts the file; otherwise
                    // the previous path stays and the user is told to pick another file.
                    if (AudioData.GetAudioInfo(filePath))
                    {
                        FilePath.RecordFile = filePath;
                        // RunWorkerAsync throws InvalidOperationException if the worker is still
                        // busy; with the empty DoWork that window of time is short.
                        backworker.RunWorkerAsync();

                    }
                    else
                    {
                        MessageBox.Show("请选择录音笔文件！");
                    }
                  
                    
                }
            }                    
        }
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {

        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs after the worker finishes; this window is hidden, not closed, and handed to
            // STTWindow.
            Hide();
            STTWindow sTTWindow = new STTWindow(this);
            sTTWindow.Show();
        }
        /// <summary>
        /// 语言选择下拉框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_Selected(object sender, RoutedEventArgs e)
        {
            // Every combo box entry must be a ComboBoxItem whose Tag holds the dev_pid code and
            // whose Content holds the language name, or the cast or ToString throws.
            ComboBoxItem selectOption = (ComboBoxItem)comboBox1.SelectedItem;
            string dev_pid = selectOption.Tag.ToString();
            InitialLanguage.Dev_pid= dev_pid;
            InitialLanguage.RecognitionLanguage= selectOption.Content.ToString(); 
            // Maps the code to a language tag: 1537 and 1837 both give cmn-Hans-CN, 1737 gives
            // en-US, and 1637 gives yue-Hant-HK. Any other code leaves GoogleTrans at its previous
            // value.
            if (dev_pid == "1537")
            {
                InitialLanguage.GoogleTrans ="cmn-Hans-CN";
            }
            else if (dev_pid == "1737")
            {
                InitialLanguage.GoogleTrans = "en-US";
            }
            else if (dev_pid == "1637")
            {
                InitialLanguage.GoogleTrans = "yue-Hant-HK";
            }
            else if (dev_pid == "1837")
            {
                InitialLanguage.GoogleTrans = "cmn-Hans-CN";
            }
            Console.WriteLine(">>>{0},{1},{2}\n", InitialLanguage.Dev_pid, InitialLanguage.RecognitionLanguage, InitialLanguage.GoogleTrans);
        }
        /// <summary>
        /// 页面加载完成  下拉框初始识别为普通话
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            comboBox1.SelectedIndex = 0;
        }
    }
}

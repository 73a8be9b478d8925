/*
 * Plays the recording and turns its speech into text shown in a rich text box. On load, a
 * background thread copies, converts and cuts the recording into numbered wav segments in the temp
 * folder. PostFilecn then sends all segments at once as tasks and waits on a CountdownEvent, while
 * PostFile sends them one after another. Both paths store each segment's text in segmentTexts by
 * index and redraw the box through ShowRichText, which marshals to the UI thread. At the end the
 * overlay is hidden and the box becomes editable, after which the text can be saved, passed to
 * TransWindow or transcribed again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using DRABEVIK.Param;
using DRABEVIK.Tool;
namespace DRABEVIK
{
    /// <summary>
    /// STTWindow.xaml 的交互逻辑
    /// </summary>
    public partial class STTWindow : Window
    {
        


        /// <summary>
        /// The window that Goback shows again after this one closes.
        /// </summary>
        MainWindow backWindow;
        BaiduParam baiduapi = new BaiduParam();

        /// <summary>
        /// Set in Window_Loaded to the first mp3 found under TextPath; stays empty when there is
        /// none.
        /// </summary>
        string filePath =string.Empty;
        
        /// <summary>
        /// The last text returned by STT.GetStrText in PostFile, before it is cleaned and stored.
        /// </summary>
        string reconStr = string.Empty;
        /// <summary>
        /// Seconds, holding the total duration in MediaOpened and the current position on each
        /// timer tick.
        /// </summary>
        double timeCount = 0.0;

        /// <summary>
        /// True while playing; PlayBtn_Click and PauseBtn_Click act only when it has the opposite
        /// value.
        /// </summary>
        bool playStatus = true;

        /// <summary>
        /// PostFile sets this to true after a usable result, and ShowRichText sets it back to
        /// false. The PostFilecn loop only does work while it is false.
        /// </summary>
        bool canRecognition = false;
        int state = 0;//标记音频的分段数
        /// <summary>
        /// One slot per segment, indexed by segment number. Slots still null add nothing when
        /// concatenated, so partial text can be drawn in order.
        /// </summary>
        String[] segmentTexts = null;

        String displaytext = string.Empty;

        /// <summary>
        /// Created in PostFilecn with one count per segment. Each task signals it once after
        /// storing its text.
        /// </summary>
        CountdownEvent count = null;
        Task[] task = null;

        /// <summary>
        /// Segment paths built by PostFilecn, where entry n belongs to segment n; MyHttpRequest
        /// reads its entry by index.
        /// </summary>
        List<string> segmentFiles = new List<string>();

        /// <summary>
        /// Incremented inside the lock on segmentTexts, once per finished segment.
        /// </summary>
        int finishedCount = 0;
        /// <summary>
        /// Index of the next segment PostFile will send; recogFile.Length + 1 ends its loop.
        /// </summary>
        int i = 0;
        int j = 0;
        /// <summary>
        /// Set when a segment gives up after its retries; it is shared by every task.
        /// </summary>
        bool failed = false;
        /// <summary>
        /// Once true, MyHttpRequest returns early without storing or signalling. It is set when all
        /// segments are done or when Goback runs.
        /// </summary>
        bool endStatus = false;
        /// <summary>
        /// The background thread running PostFile or PostFilecn, started on load and again by
        /// ReStt_Click.
        /// </summary>
        Thread postThread = null;
        bool regstatus = true;
        DispatcherTimer timer = new DispatcherTimer();

        /// <summary>
        /// The audio* files found in TempPath after cutting; its length is the number of segments.
        /// </summary>
        string[] recogFile;
        /// <summary>
        /// PostFilecn lowers this to five per segment when there are fewer than three, for example
        /// 2 segments give 10.
        /// </summary>
        int retryLimit = 15;//网络重试次数


        public STTWindow(MainWindow mainWindow)
        {
            InitializeComponent();
            // Kept so Goback can show the main window again.
            backWindow = mainWindow;
            // UriKind.Absolute makes this throw unless RecordFile is an absolute path. Playback
            // starts here, and MediaOpened plays again and starts the timer.
            mediaElement.Source = new Uri(FilePath.RecordFile, UriKind.Absolute);
            Console.WriteLine("stt Source>>{0}", mediaElement.Source);
            mediaElement.Play();
            Console.WriteLine("---start play");
        }


        #region 加载前设置
        /// <summary>
        /// 加载前设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            playBtn.Visibility = Visibility.Visible;
            pauseBtn.Visibility = Visibility.Hidden;

            // The source-language box is preselected from Dev_pid: index 29 when it contains
            // "1737", index 11 otherwise.
            Console.WriteLine("{0}---Dev",InitialLanguage.Dev_pid);
            //源语言设置
            if (InitialLanguage.Dev_pid.Contains("1737"))
            {
                //中文
                comBoBox.SelectedIndex = 29;

            }
            else
            {
                //英语
                comBoBox.SelectedIndex = 11;
            }

            string[] ret = Directory.GetFiles(FilePath.TempPath, "temp*", SearchOption.AllDirectories);

#region 选择识别API
            // PostFilecn is chosen only when Dev_pid contains "1537" and apilib.dat exists in the
            // working directory. Both paths run on their own thread so the UI stays responsive,
            // and they reach the controls only through the Dispatcher.
            if (InitialLanguage.Dev_pid.Contains("1537") && File.Exists("apilib.dat"))
                {
                    //百度API转写
                postThread = new Thread(PostFilecn);
                postThread.Start();
            }
            else
            {
                //科大讯飞API转写
                postThread = new Thread(PostFile);
                postThread.Start();
            }


#endregion



#region 显示背景页

            // Window_Loaded runs on the UI thread, so this Invoke runs at once. The overlay covers
            // the window while the segments are transcribed.
            overlayPanel.Dispatcher.Invoke(new Action(delegate ()
            {
                overlayPanel.Visibility = System.Windows.Visibility.Visible;
            }));

            


#endregion

#region 播放按钮
            // Playback already began in the constructor, so the pause button is shown rather than
            // the play button set just above.
            playBtn.Content = "暂停";
            playStatus = true;

            playBtn.Visibility = Visibility.Hidden;
            pauseBtn.Visibility = Visibility.Visible;

#endregion

            // Searches TextPath and its subfolders for names ending in "mp3".
            string[] mp3 = Directory.GetFiles(FilePath.TextPath, "*mp3", SearchOption.AllDirectories);
            if (mp3.Length !=0)
            {
                filePath = mp3[0];
            }
           
            ChLabel.Content = InitialLanguage.RecognitionLanguage;

            

        }
        #endregion



        #region 播放器动作
        /// <summary>
        /// NaturalDuration is only known once the media has opened, so the slider range and the
        /// total-time label are set here.
        /// </summary>
        private void MediaElement_MediaOpened(object sender, RoutedEventArgs e)
        {
            Console.WriteLine("---start play---");
            mediaElement.Play();


            Console.WriteLine("{0}", mediaElement.NaturalDuration.TimeSpan.TotalSeconds);
            sliderPosition.Maximum = mediaElement.NaturalDuration.TimeSpan.TotalSeconds;
            timer.Interval = TimeSpan.FromSeconds(1);
            timer.Tick += Timer_tick;
            timer.Start();
            timeCount = mediaElement.NaturalDuration.TimeSpan.TotalSeconds;
            // Worked example for 3725.4 seconds: 3725/3600 = 1 hour; 3725/60 = 62 is at least 60,
            // so 62 % 60 = 2 minutes; 3725.4 % 60 = 5.4, which formats as 05. The result is
            // "01:02:05".
            totalTimeLabel.Content = string.Format("{0:00}:{1:00}:{2:00}", (int)timeCount / 3600, ((int)timeCount / 60) < 60 ? (int)timeCount / 60 : (int)(timeCount / 60 % 60), timeCount % 60);
            Console.WriteLine("--totalTime--{0}", totalTimeLabel.Content);

        }

        private void MediaElement_MediaEnded(object sender, RoutedEventArgs e)
        {

            Console.WriteLine("--totalTime--{0}", mediaElement.NaturalDuration.TimeSpan.TotalSeconds);

            // Stop resets the position to zero. With playStatus false, the next PlayBtn_Click
            // starts again from the beginning.
            mediaElement.Stop();
            sliderPosition.Value = 0;

            playBtn.Visibility = Visibility.Visible;
            pauseBtn.Visibility = Visibility.Hidden;
            playStatus = false;
        }

        private void Timer_tick(object sender, EventArgs e)
        {
            // The handler is detached while the slider follows playback, so a tick does not seek;
            // only the user's own moves reach Slider_ValueChanged.
            sliderPosition.ValueChanged -= Slider_ValueChanged;
            sliderPosition.Value = mediaElement.Position.TotalSeconds;
            sliderPosition.ValueChanged += Slider_ValueChanged;
            timeCount = mediaElement.Position.TotalSeconds;
            // Same hour, minute and second formatting as the total-time label in MediaOpened.
            progressLabel.Content = string.Format("{0:00}:{1:00}:{2:00}", (int)timeCount / 3600, ((int)timeCount / 60) < 60 ? (int)timeCount / 60 : (int)timeCount / 60 % 60, timeCount % 60);

        }

        /// <summary>
        /// Acts only while paused, so repeated clicks while playing do nothing.
        /// </summary>
        private void PlayBtn_Click(object sender, RoutedEventArgs e)
        {
            if (!playStatus)
            {
                mediaElement.Play();
                playBtn.Content = "暂停";
                playStatus = true;
                playBtn.Visibility = Visibility.Hidden;
                pauseBtn.Visibility = Visibility.Visible;
            }

        }

        /// <summary>
        /// Pauses only while playing and swaps which of the two buttons is visible.
        /// </summary>
        private void PauseBtn_Click(object sender, RoutedEventArgs e)
        {
            if (playStatus)
            {
                playBtn.Content = "播放";
                mediaElement.Pause();
                playStatus = false;

                playBtn.Visibility = Visibility.Visible;
                pauseBtn.Visibility = Visibility.Hidden;
            }

        }

        /// <summary>
        /// Seeks to the slider value in seconds, the same unit as the Maximum set in MediaOpened.
        /// </summary>
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            mediaElement.Position = TimeSpan.FromSeconds(sliderPosition.Value);

            // Seeking does not resume a paused player, so the buttons change only while playing.
            if (playStatus)
            {
                playBtn.Visibility = Visibility.Hidden;
                pauseBtn.Visibility = Visibility.Visible;
            }
        }

        #endregion

        #region 规范语言类型

        /// <summary>
        /// Parallel path, run on postThread. It prepares the segment files, starts one
        /// MyHttpRequest task per segment, waits until every task has signalled, then unlocks the
        /// text box and reports completion.
        /// </summary>
        private void PostFilecn()
        {
            // Raises the per-host connection limit so that many segment requests can run at once
            // instead of queuing behind the default limit.
            System.Net.ServicePointManager.DefaultConnectionLimit = 512;

            // Copy, convert to tempt.mp3, then cut; the folder is listed only after all three
            // steps.
            Audiodeal.CopyFile(FilePath.RecordFile);
            String tempMp3 = FilePath.TempPath + "\\tempt.mp3";
            Audiodeal.ConvertVideo(tempMp3);
            Audiodeal.CutFile();
             recogFile = Directory.GetFiles(FilePath.TempPath, "audio*", SearchOption.AllDirectories);
            Console.WriteLine("--recogFile---{0}-----", recogFile.Length);

            #region
            // Builds three-digit names from the number of audio* files found. For example, n = 7
            // gives audio007.wav, n = 42 gives audio042.wav and n = 123 gives audio123.wav.
            for (int n = 0; n < recogFile.Length; n++)
            {
                if (n < 10)
                {
                    segmentFiles.Add(FilePath.TempPath + "\\audio00" + n + ".wav");
                }
                else if (n < 100)
                {
                    segmentFiles.Add(FilePath.TempPath + "\\audio0" + n + ".wav");
                }
                else
                {
                    segmentFiles.Add(FilePath.TempPath + "\\audio" + n + ".wav");
                }
            }
            #endregion
            // When no segment was produced, the overlay is hidden and an error is shown, and no
            // task is started.
            if (recogFile.Length==0)
            {
                overlayPanel.Dispatcher.Invoke(new Action(delegate ()
                {
                    overlayPanel.Visibility = System.Windows.Visibility.Hidden;
                }));
                MessageBoxResult mr = MessageBox.Show("文件解析出现错误，请重试", "", MessageBoxButton.OK, MessageBoxImage.Error);
                return;

            }
            // With fewer than three segments, each segment gets five retries per segment counted
            // in total, for example 1 segment gives 5.
            if (recogFile.Length < 3)
            {
                retryLimit = recogFile.Length * 5;
            }

            segmentTexts = new string[recogFile.Length];

            // state does not change inside this loop and every branch ends in break, so the body
            // runs at most once.
            while (!(state > recogFile.Length))
            {
                if (!canRecognition)
                {
                    // More than 61 segments are refused: no request is sent, the overlay is hidden
                    // and the box becomes editable.
                    if (recogFile.Length > 61)//百度转写api mp3分段有限制
                    {


                            overlayPanel.Dispatcher.Invoke(new Action(delegate ()
                            {
                                overlayPanel.Visibility = System.Windows.Visibility.Hidden;
                            }));

                            MessageBoxResult result = MessageBox.Show("文件过大，暂不支持转写", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                        if (result == MessageBoxResult.OK)
                        {
                            this.Dispatcher.BeginInvoke(new Action(delegate ()
                            {
                                this.richTextBox1.IsReadOnly = false;
                            }));
                        }
                        

                        
                        break;
                    }
                    else
                    {
                        // The countdown starts at the number of segments, so Wait returns only
                        // after each task has signalled once.
                        count = new CountdownEvent(recogFile.Length);
                        task = new Task[recogFile.Length];
                       

                        // This loop's j is a local that hides the field. Each task receives its
                        // index boxed as the state object.
                        for (int j = 0; j < task.Length; j++)
                        {
                            failed = false;
                            task[j] = new Task(MyHttpRequest, j);
                            task[j].Start();
                           
                           
                        }

                        
                        // Blocks postThread until every segment is stored. Setting endStatus
                        // afterwards makes any later call return before touching shared state.
                        count.Wait();
                        endStatus = true;
                        Console.WriteLine("asjdklj");
                        
                        this.Dispatcher.BeginInvoke(new Action(delegate ()
                        {
                            this.richTextBox1.IsReadOnly = false;

                        }));

                        overlayPanel.Dispatcher.Invoke(new Action(delegate ()
                        {
                            overlayPanel.Visibility = System.Windows.Visibility.Hidden;
                        }));

                        string message = "文本转写完成";
                        MessageBoxResult result = MessageBox.Show(message, "提示", MessageBoxButton.OK, MessageBoxImage.Information);

                        postThread.Abort();
                            postThread = null;
                        break;

                    }
                }
                else
                {
                    break;
                }
            }

        }
        #endregion

        /// <summary>
        /// Holds a segment index for ThreadProc, which passes it to MyHttpRequest through the
        /// sTTWindow field and then prints it.
        /// </summary>
        public class ThreadTest  //线程类
        {
            private STTWindow sTTWindow;
            readonly int index;
            public ThreadTest(int index)//这个类的构造函数,用于接收数据用
            {
                this.index = index;
            }
            public void ThreadProc()
            {
                sTTWindow.MyHttpRequest(index);
                Console.WriteLine(index);
            }
        }

        #region 发送http请求
        /// <summary>
        /// 发送http请求
        /// </summary>
        void MyHttpRequest(object state)
        {
            int retryCount = 0;
            int index = (int)state;
            String retStr = string.Empty;
            String returnText = string.Empty;


            // The first request is sent before endStatus is checked, so a cancelled run may still
            // make one request per task.
            returnText = SttCN.GetStrText(segmentFiles[index]);
            Console.WriteLine(endStatus);
            // An early return skips both the store and count.Signal.
            if (endStatus)
            {
                return;
            }
            // This retries only while the service returns this exact text. Each retry needs a
            // connection and retryCount below retryLimit, so with retryLimit 15 there are at
            // most 15 retries after the first call.
            while (returnText == "网络异常，请重试")
            {
                // A retry needs a live connection as well as retries left. Otherwise this
                // segment's text becomes a failure message, failed is set and the loop stops.
                if (Internet.IsConnectInternet() && retryCount < retryLimit)
                {
                    Console.WriteLine(retryCount);
                    returnText = SttCN.GetStrText(segmentFiles[index]);
                }
                else
                {
                    returnText = "网络出现异常，该段文字转换失败。";
                    failed = true;
                    break;
                }
                retryCount++;
            }

            if (endStatus)
            {
                return;
            }
            else
            {
                // Removes the "[\r\n" and "\r\n]" wrappers and turns double quotes into spaces,
                // then trims. For example, [\r\n"hello"\r\n] becomes " hello " and then "hello".
                returnText = returnText.Replace("[\r\n", "").Replace("\r\n]", "").Replace("\"", " ");
                returnText = returnText.Trim();

#region 编码实验
                //返回内容为UTF-8编码
                returnText = Encoding.UTF8.GetString(Encoding.UTF8.GetBytes(returnText));
                Console.WriteLine(">>>{0}", returnText);
                segmentTexts[index] = returnText;
#endregion

                // Every finished segment redraws the whole text with all slots filled so far. The
                // lock lets one task join and draw at a time, so the last redraw holds every slot.
                lock (segmentTexts)
                {
                    finishedCount++;
                    foreach (string segmentText in segmentTexts)
                    {
                        retStr += segmentText;
                    }
                    ShowRichText(retStr);
                }
                // The countdown is released only once this segment's text is stored and shown.
                count.Signal();
            }

        }
        #endregion

        #region 显示转写效果
        /// <summary>
        /// Called from worker threads, so both the clear and the new document go through
        /// Dispatcher.Invoke. The text becomes one paragraph that starts with a line break and four
        /// spaces, drawn with a line height of 30, and the caret is moved to the end.
        /// </summary>
        private void ShowRichText(String text)
        {
            // The clear waits like the redraw below, so it cannot land after the new document.
            this.Dispatcher.Invoke(new Action(delegate ()
            {
                richTextBox1.Document.Blocks.Clear();

            }));
            text = Encoding.UTF8.GetString(Encoding.UTF8.GetBytes(text));

            richTextBox1.Dispatcher.Invoke(new Action(delegate ()
            {
                // Create a FlowDocument to contain content for the RichTextBox.
                FlowDocument doc = new FlowDocument(new Paragraph(new Run("\r\n    " + text))) { LineHeight = 30 };

                // Add documents to the RichTextBox.
                richTextBox1.Focus();
                richTextBox1.ScrollToEnd();
                richTextBox1.Document = doc;
                richTextBox1.CaretPosition = doc.ContentEnd;
            }));
            // Clearing this lets the PostFile loop move on to the next segment.
            canRecognition = false;

        }
        #endregion


        #region 分段转写
        /// <summary>
        /// Sequential path, run on postThread. Each pass sends one segment and waits for its answer
        /// before the next. After the last segment, the pass where i equals the segment count
        /// unlocks the box and reports completion.
        /// </summary>
        void PostFile()
        {
            Console.WriteLine(FilePath.RecordFile);
            //复制并采样
            Audiodeal.CopyFile(FilePath.RecordFile);
            String tempMp3 = FilePath.TempPath + "\\tempt.mp3";
            //采样音频
            Audiodeal.ConvertVideo(tempMp3);
            //文件切割
            Audiodeal.CutFile();

            //获取文件名
            recogFile = Directory.GetFiles(FilePath.TempPath, "audio*", SearchOption.AllDirectories);
            Console.WriteLine("--recogFile---{0}-----", recogFile.Length);

            //录音文件为空
            if (recogFile.Length == 0)
            {
                // Nothing to transcribe: the box is unlocked, the overlay is hidden and the thread
                // ends without requests.
                this.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    richTextBox1.IsReadOnly = false;
                    overlayPanel.Visibility = System.Windows.Visibility.Hidden;
                }));

                return;
            }


            //数组存放字符信息
            segmentTexts = new string[recogFile.Length];

            // Runs passes until i passes the segment count. The pass where i equals the count
            // finishes the run.
            while (!(i > recogFile.Length))
            {
                // A successful pass sets canRecognition true, but ShowRichText at the end of that
                // same pass sets it back to false, so the next pass continues.
                if (!canRecognition)
                {
                    //转写完成确定转写文本 
                    if (i == recogFile.Length)
                    {
                        // Moving i past the segment count ends the while condition.
                        i++;
                        canRecognition = true;
                        endStatus = true;
                        overlayPanel.Dispatcher.Invoke(new Action(delegate ()
                        {
                            overlayPanel.Visibility = System.Windows.Visibility.Hidden;
                        }));

                        richTextBox1.Dispatcher.Invoke(new Action(delegate ()
                        {
                            richTextBox1.IsReadOnly = false;
                        }));

                        MessageBox.Show("文本转写完成");

                        postThread.Abort();
                        postThread = null;

                        return;
                    };


                    // Puts the segment path in the static BaiduParam.APIRecord, and
                    // STT.GetStrText, which takes no argument, is then called. Uses the same
                    // three-digit naming as PostFilecn.
                    if (i < 10)
                    {
                        BaiduParam.APIRecord = FilePath.TempPath + "\\audio00" + i + ".wav";
                    }
                    else if (i < 100)
                    {
                        BaiduParam.APIRecord = FilePath.TempPath + "\\audio0" + i + ".wav";
                    }
                    else
                    {
                        BaiduParam.APIRecord = FilePath.TempPath + "\\audio" + i + ".wav";
                    }

                    // i is advanced before the request, so this segment's text goes to
                    // segmentTexts[i - 1].
                    i++;
                    reconStr = STT.GetStrText();
                    // An empty or null result stores nothing. i has already advanced, so that
                    // segment's slot stays null and the loop goes on.
                    if (!string.IsNullOrEmpty(reconStr))
                    {
                        // This exact error text also skips storing and drawing for the segment.
                        if (reconStr == "识别错误！")
                        {
                            continue;
                        }


                        reconStr = reconStr.Replace("[\r\n", "").Replace("\r\n]", "").Replace("\"", " ");
                        reconStr = reconStr.Trim();
                        canRecognition = true;
                        Console.WriteLine(">>>{0}", reconStr);
                        segmentTexts[i - 1] = reconStr;


                        // With more than one segment, this one specific error text in the last
                        // slot is blanked so it does not appear in the joined output.
                        if (recogFile.Length > 1)
                        {
                            if (segmentTexts[recogFile.Length - 1] == "3301识别错误！")
                            {
                                segmentTexts[recogFile.Length - 1] = "";
                            }
                        }


                        // Joins every slot filled so far in segment order, with null slots adding
                        // nothing, and redraws the whole text.
                        string joinedText = string.Empty;
                        foreach (string segmentText in segmentTexts)
                        {
                            System.Console.WriteLine(segmentText);
                            joinedText += segmentText;
                        }
                        // 读取录音文本返回值
                        ShowRichText(joinedText);

                    }




                }
            }
        }

#endregion

        #region 改变语言类型
        /// <summary>
        /// 改变语言类型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Expects every item to be a ComboBoxItem with a non-null Tag; otherwise the cast or
            // ToString throws.
            ComboBoxItem selectOption = (ComboBoxItem)comBoBox.SelectedItem;
            string tag = selectOption.Tag.ToString();
            string content = selectOption.Content.ToString();

            // Stores the chosen code and display name in static TransLanguage fields.
            TransLanguage.TraLanguage = tag;
            TransLanguage.TraLanguageName = content;

            Console.WriteLine("{0}---{1}",tag, content);

    }

        #endregion

        #region 跳转到翻译窗口
        /// <summary>
        /// 跳转到翻译窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TransBtn_Click(object sender, RoutedEventArgs e)
        {

            // Takes the whole document text, including the leading line break and indent added by
            // ShowRichText. This window is hidden, not closed, and passed to TransWindow.
            TextRange text = new TextRange(richTextBox1.Document.ContentStart, richTextBox1.Document.ContentEnd);

            this.Visibility = Visibility.Hidden;
            TransWindow transWindow = new TransWindow(this, text.Text);
            transWindow.Show();

        }
        #endregion

        #region 重新转写
        /// <summary>
        /// 重新转写
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReStt_Click(object sender, RoutedEventArgs e)
        {
                // Acts only when the overlay is hidden, meaning no run is showing. It resets the
                // shared counters and flags, clears the text, locks the box and starts the same
                // path Window_Loaded would choose.
                if (overlayPanel.Visibility == Visibility.Hidden)
                { 
                    overlayPanel.Visibility = Visibility.Visible;
                    segmentTexts = null;
                    displaytext = string.Empty;
                    FlowDocument doc = richTextBox1.Document;
                    doc.Blocks.Clear();
                    state = 0;
                    i = 0;
                    j = 0;
                    canRecognition = false;
                    endStatus = false;
                    this.Dispatcher.BeginInvoke(new Action(delegate ()
                    {
                        richTextBox1.IsReadOnly = true;
                    }));


                    
                    if (InitialLanguage.Dev_pid.Contains("1537") && File.Exists("apilib.dat"))
                    {
                        //百度API转写
                        
                        postThread = new Thread(PostFilecn);
                        postThread.Start();
                    }
                    else
                    {
                        //科大讯飞API转写
                        postThread = new Thread(PostFile);
                        postThread.Start();
                    }
                }

        }
        #endregion

        #region 窗体控制        
        /// <summary>
        /// 窗体控制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            // Ends the whole process with exit code 0.
            Environment.Exit(0);
            this.Close();

        }
        /// <summary>
        /// Lets the window be dragged while the left button is held down.
        /// </summary>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }

        }

        private void BackBtn_Click(object sender, RoutedEventArgs e)
        {
            Goback();

        }

        /// <summary>
        /// Stops the timer and sets endStatus so running tasks return early. It then aborts the
        /// background thread, disposes the countdown and shows the main window.
        /// </summary>
        private void Goback()
        {
            //清除转写线程
            this.Close();
            timer.Stop();
            endStatus = true;
            if(postThread!=null)
            {
                postThread.Abort();
                postThread = null;
                // 用完后释放计数信号   
                if(count!=null)
                {
                    count.Dispose();
                    count = null;
                }

                task = null;
            
            }

            backWindow.Show();

        }

        private void PartMin_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }


        #endregion



        #region 转写文本保存
        /// <summary>
        /// 转写文本保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveBtn_Click(object sender, RoutedEventArgs e)
        {

            // Saves the trimmed text of the box; an empty box saves nothing.
            TextRange text = new TextRange(richTextBox1.Document.ContentStart, richTextBox1.Document.ContentEnd);
            string txt = text.Text.Trim();

            #region 文本为空时不保存
            if (string.IsNullOrEmpty(txt))
            {

            }
            #endregion

            else
            {
                txt = "    " + txt;
                // Returns without saving when TempPath contains no file.
                string[] tempPath = Directory.GetFiles(FilePath.TempPath);
                string tempfilePath = string.Empty;
                if (tempPath.Length == 0)
                {
                    return;
                }
                else
                {
                    tempfilePath = tempPath[0];
                }
                string resourcestr = string.Empty;
                using (MemoryStream ms = new MemoryStream())
                {
                    text.Save(ms, DataFormats.Text);
                    ms.Seek(0, SeekOrigin.Begin);
                    StreamReader sr = new StreamReader(ms);
                    resourcestr = sr.ReadToEnd();


                }
                // Creates the text folder on first save.
                if (!Directory.Exists(FilePath.TextPath))
                {
                    Directory.CreateDirectory(FilePath.TextPath);

                }
                string savepath = string.Empty;
                // The last two characters of GoogleTrans become the suffix, so the name is a
                // fourteen-digit timestamp followed by those letters and .txt.
                string lang = InitialLanguage.GoogleTrans;//获取转写语言
                lang = lang.Substring(lang.Length - 2);
                
                    savepath = FilePath.TextPath + "\\" + DateTime.Now.ToString("yyyyMMddHHmmss") + lang + ".txt";

                // For CN the text is appended as UTF-8 through StreamWriter. Other languages are
                // written as UTF-8 bytes too, the encoding TextWindow reads them with.
                if (lang.Contains("CN"))
                {
                    // Opens in append mode. Encoding.UTF8 writes a byte order mark when the file
                    // is new, and WriteLine adds a line break.
                    using (StreamWriter sw = new StreamWriter(savepath, true, Encoding.UTF8))
                    {
                        sw.WriteLine(txt);
                        sw.Close();
                    }
                }
                else
                {
                    // OpenOrCreate writes from the start of the file without truncating it, with
                    // no byte order mark and no trailing line break.
                    using (FileStream fs = new FileStream(savepath, FileMode.OpenOrCreate, FileAccess.Write))
                    {
                        byte[] buffer = System.Text.Encoding.UTF8.GetBytes(txt);
                        fs.Write(buffer, 0, buffer.Length);
                    }
                }
                // Shown after either branch has written the file.
                MessageBoxResult result = MessageBox.Show("保存成功", "提示", MessageBoxButton.OK, MessageBoxImage.Information);



            }
                



        }
        #endregion





    }



}

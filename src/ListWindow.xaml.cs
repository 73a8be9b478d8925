/*
 * Shows the text files in Param.FilePath.TextPath as a list, lets the user delete a file or open
 * one in a TextWindow, and returns to the MainWindow that created it. Window_Loaded fills fileList
 * once and makes it the DataContext. Delete_Click removes a file from both the disk and fileList.
 * A double-click hides this window and passes it to TextWindow, which shows it again when the user
 * goes back. Close_Click ends the whole process through Environment.Exit.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DRABEVIK
{
    /// <summary>
    /// ListWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ListWindow : Window
    {
        public ObservableCollection<ModelFile> CollectionModelFile = new ObservableCollection<ModelFile>();
        /// <summary>
        /// Rows bound to the list; each row is one .txt file with its name and its last-write time
        /// in two formats.
        /// </summary>
        public ObservableCollection<Param.FileList> fileList = new ObservableCollection<Param.FileList>();
        /// <summary>
        /// The window that was hidden before this one opened; BackBtn_Click shows it again.
        /// </summary>
        MainWindow backWindow;
        public ListWindow(MainWindow mainWindow)
        {
            InitializeComponent();           
            backWindow = mainWindow;
        }

        /// <summary>
        /// 加载列表数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {            
            string path = Param.FilePath.TextPath;
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }            
            // GetFiles returns only the top level of the folder, with full paths. Example:
            // C:\data\a.TXT gives FileName a.TXT, the text after the last backslash, and is kept
            // because the extension check ignores case; a.log is read but never added.
            string[] strArray = Directory.GetFiles(path);
            if (strArray.Length > 0)
            {
                for (int i = 0; i < strArray.Length; i++)
                {
                    Param.FileList file = new Param.FileList();
                    int index = strArray[i].LastIndexOf(@"\") + 1;
                    file.FileName = strArray[i].Substring(index, strArray[i].Length - index);
                    FileInfo fileInfo = new FileInfo(strArray[i]);
                    file.dateStr = fileInfo.LastWriteTime.ToString("yyyy-MM-dd");
                    file.RecordTime = fileInfo.LastWriteTime.ToString("yyyy-MM-dd HH:mm:ss");
                    if (strArray[i].EndsWith(".txt", StringComparison.CurrentCultureIgnoreCase))
                    {
                        fileList.Add(file);
                    }
                }
                // DataContext is set only when the folder holds at least one file of any type; for
                // an empty folder it stays unset.
                this.DataContext = fileList;
            }
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            // The clicked button's DataContext is the row item it sits in, so the row to delete
            // comes from the button rather than from the selection.
            Param.FileList file = btn.DataContext as Param.FileList;
            // The name is appended to TextPath with no separator added, so this points at the
            // listed file only when TextPath already ends with one.
            string filePath = Param.FilePath.TextPath + file.FileName;
            MessageBoxResult groupDelMsg = MessageBox.Show("确认要删除所选行吗？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (groupDelMsg == MessageBoxResult.Yes)
            {

                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
                // The row is removed even if the file was already gone from disk.
                fileList.Remove(file);
                ListView.Items.Refresh();
            }
        }
        /// <summary>
        /// 打开文件目录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            string path = Param.FilePath.TextPath;
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            // Passing a folder to Process.Start lets the shell open it in a file browser.
            System.Diagnostics.Process.Start(path);
        }
        /// <summary>
        /// 回到主页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackBtn_Click(object sender, RoutedEventArgs e)
        {
            backWindow.Show();
            this.Close();
        }
        /// <summary>
        /// 关闭页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            // Ends the whole process, including the hidden MainWindow, not just this window.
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
        /// 双击页面跳转到文本查看页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listViewTask_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // SelectedItem is null when the double-click lands outside any row; then nothing
            // opens.
            Param.FileList temp = ListView.SelectedItem as Param.FileList;
            Console.WriteLine("FileName = {0}", temp == null ? null : temp.FileName);
            if (temp != null)
            {
                TextWindow textWindow = new TextWindow(this, temp.FileName);
                textWindow.Show();
                // Hidden rather than closed, so TextWindow can make it visible again with fileList
                // still in memory.
                Visibility = Visibility.Hidden;
            }
        }
    }
}

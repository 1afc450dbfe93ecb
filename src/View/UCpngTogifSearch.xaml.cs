/*
 * Plays a looping search animation from embedded PNG frames. On load it fills a frame list, hooks
 * the render callback and starts a background worker that raises a shared flag every 29 ms. Each
 * render tick that sees the flag shows the next frame and clears the flag, so frames advance at
 * most once per worker tick. Unloading unhooks the callback and cancels the worker.
 */
using ValvaTo.Helper;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ValvaTo.View;

/// <summary>
/// UCpngTogifSearch.xaml 的交互逻辑
/// </summary>
public partial class UCpngTogifSearch : UserControl
{
    ObservableCollection<BitmapImage> bmList;
    /// <summary>
    /// Position in bmList of the next frame; it survives unload and reload, so playback resumes
    /// where it stopped.
    /// </summary>
    int index = 0;
    bool isRendering = false;
    BackgroundWorker? worker;
    public UCpngTogifSearch()
    {
        InitializeComponent();
        this.Loaded += UCpngTogif_Loaded;
        this.Unloaded += UCpngTogif_Unloaded;
    }


    private void UCpngTogif_Loaded(object sender, RoutedEventArgs e)
    {
        InitList();
        // Rendering fires once per display frame. The image only advances when the worker has set
        // isRendering. Both stop when the control is unloaded.
        CompositionTarget.Rendering += CompositionTarget_Rendering;

        worker = new BackgroundWorker { WorkerSupportsCancellation = true };
        worker.DoWork += bw_DoWork;
        worker.RunWorkerAsync();
    }

    private void UCpngTogif_Unloaded(object sender, RoutedEventArgs e)
    {
        CompositionTarget.Rendering -= CompositionTarget_Rendering;
        worker?.CancelAsync();
    }

    private void bw_DoWork(object sender, DoWorkEventArgs e)
    {
        while (!((BackgroundWorker)sender).CancellationPending)
        {
            isRendering = true;
            Thread.Sleep(29);
        }
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void InitList()
    {
        //ValvaTo.Resource.Images.gifSearch.正在搜索_00000.png
        string keyName = "ValvaTo.Resource.Images.gifSearch.正在搜索_";

        bmList = new ObservableCollection<BitmapImage>();
        // Only even numbers from 0 to 78 are loaded, giving 40 frames; i = 6 becomes the name
        // suffix 00006.png.
        for (int i = 0; i <= 78; i++) 
        {
            if(i % 2 == 0)
            {
                string finalName = keyName + i.ToString().PadLeft(5, '0') + ".png";
                var bm = ResourceLoader.GetImage(finalName);
                bmList.Add(bm);
            }
        }
    }

    private void CompositionTarget_Rendering(object? sender, EventArgs e)
    {
        if (isRendering)
        {
            if (index < bmList.Count)
            {
                //图片切换 
                vimage.Source = bmList[index];
                index++;
            }
            else
            {
                // At the end, one tick is spent wrapping to 0 without changing the image, so a
                // cycle takes 41 ticks, about 1.2 s at 29 ms each.
                index = 0;
            }
            isRendering = false;
        }
    }
}

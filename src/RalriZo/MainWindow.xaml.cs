/*
 * Loads a podcast list and plays the chosen entry in a media element. LoadFeeds reads a text file
 * of feed addresses, parses each RSS feed through LoadFeed into the shared GAB_List, adds a fixed
 * live stream entry, sorts newest first and copies the list into UIList in the same order.
 * Selecting a row looks up GAB_List by the row's index, so the two lists must stay aligned.
 * MediaPlay, Stop and MediaPlayPause drive GABPlayer and keep isPlaying and the button states in
 * step. Every handler catches its own exceptions and passes them to LogException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Net.NetworkInformation;
using System.Xml;
using System.Xml.Linq;
using System.IO;

namespace RalriZo
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Backing data for UIList: entry i here is row i there, which FeedListBox_SelectionChanged
        /// relies on. LoadFeeds clears and rebuilds it on every load.
        /// </summary>
        private List<GAB> GAB_List = new List<GAB>();

        /// <summary>
        /// The only record of whether GABPlayer is playing, since the player is never asked.
        /// MediaPlayPause branches on it to choose between pausing and resuming.
        /// </summary>
        private bool isPlaying = false;

        public MainWindow()
        {
            this.InitializeComponent();
            // Feed loading waits for the Loaded event rather than running inside the constructor.
            this.Loaded += new RoutedEventHandler(this.MainWindow_Loaded);
        }

        #region Load Podcasts
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                LoadFeeds();
            }
            catch (Exception ex)
            {
                // Handle the exception
                LogException(ex);
            }
        }

        /// <summary>
        /// Event handler that reloads every feed; its sender and arguments are ignored.
        /// </summary>
        private void Load(object sender, EventArgs e)
        {
            LoadFeeds();
        }

        private void LoadFeeds()
        {
            try
            {
                GAB item = new GAB();
                string urlFile = "http://podcasts.example/podcast/gabfeeds.txt";
                string feedURL = "";

                WebClient wc = new WebClient();

                // Playback stops first because the list is about to be rebuilt, and the playing
                // entry may not keep its index.
                Stop();

                GAB_List.Clear();
                UIList.Items.Clear();
                // Refresh stays disabled while loading; the finally block re-enables it whether or
                // not loading succeeded.
                btnRefresh.IsEnabled = false;

                // The download is synchronous on the calling thread, so the window does not
                // respond until every feed has been read.
                using (Stream stream = wc.OpenRead(urlFile)) 
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        while ((feedURL = reader.ReadLine()) != null)
                        {
                            // Blank or whitespace-only lines are skipped; other lines go to
                            // LoadFeed as read, without trimming.
                            if (feedURL.Trim().Length > 0)
                            {
                                // LoadFeed logs its own failures, so one unreachable or malformed
                                // feed does not stop the remaining lines.
                                LoadFeed(feedURL);
                            }
                        }
                    }
                }

                // The live entry is added after the feeds and stamped with the current time, so
                // the newest-first sort normally puts it at the top.
                item.Title = "RalriZo Network Live";
                item.Description = "Entertainment 24/7";
                item.BroadcastDate = DateTime.Now;
                item.URL = "http://s2.voscast.com:10050/;stream.mp3?sid=1";
                GAB_List.Add(item);

                // Negating the comparison sorts newest first, the reverse of the ascending order
                // GAB's own comparison gives in the test. Entries whose pubdate failed to parse
                // hold DateTime.MinValue and end up last.
                GAB_List.Sort(delegate(GAB x, GAB y)
                {
                    return -x.BroadcastDate.CompareTo(y.BroadcastDate);
                });

                for (Int16 iRow = 0; iRow < GAB_List.Count(); iRow++)
                {
                    item = GAB_List[iRow];

                    // Each row shows the title and description on two lines; rows are added in
                    // GAB_List order so their indices match.
                    UIList.Items.Add(item.Title + Environment.NewLine + item.Description);
                }
            }
            catch (Exception ex)
            {
                // Handle the exception
                LogException(ex);
            }
            finally
            {
                btnRefresh.IsEnabled = true;
            }
        }

        private void LoadFeed(string URL)
        {
            try
            {
                XElement current;
                GAB item;

                // XmlReader.Create treats the string as a URI and fetches the feed itself.
                using (XmlReader reader = XmlReader.Create(URL))
                {
                    reader.MoveToContent();
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            // ReadFrom consumes the whole element with its children, so a channel
                            // is then handled as one XElement tree.
                            current = XNode.ReadFrom(reader) as XElement;
                            // Names are compared lower-cased, so Channel also matches; the full
                            // name string is compared, so a namespaced channel element does not
                            // match.
                            if (current.Name.ToString().ToLower() == "channel")
                            {
                                foreach (XElement xSubChannel in current.Elements())
                                {
                                    // Only direct item children of channel become entries; the
                                    // channel's own title and other children are skipped.
                                    if (xSubChannel.Name.ToString().ToLower() == "item")
                                    {
                                        item = new GAB();

                                        // Child elements not listed below are ignored; if one
                                        // repeats, the last value wins.
                                        foreach (XElement xSubItem in xSubChannel.Elements())
                                        {
                                            switch (xSubItem.Name.ToString().ToLower())
                                            {
                                                case "title":
                                                    item.Title = xSubItem.Value.Trim();
                                                    break;
                                                case "guid":
                                                    // The guid text is what MediaPlay later turns into
                                                    // the player's Uri.
                                                    item.URL = xSubItem.Value;
                                                    break;
                                                case "description":
                                                    item.Description = xSubItem.Value;
                                                    break;
                                                case "pubdate":
                                                    // On a date that does not parse, TryParse writes
                                                    // DateTime.MinValue into BroadcastDate; the result
                                                    // is ignored and the entry is still added.
                                                    DateTime.TryParse(xSubItem.Value, out item.BroadcastDate);
                                                    break;
                                            }

                                        }

                                        // Each item is added as soon as it is complete, so if the
                                        // feed fails partway through, the items read before the
                                        // failure stay in the list.
                                        GAB_List.Add(item);
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Handle the exception
                LogException(ex);
            }
        }

        private void FeedListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The source of the event must be a ListBox.
                var listBox = sender as ListBox;

                // If an item is selected ...
                if ((listBox != null) && (listBox.SelectedItem != null))
                {
                    // Play the selected feed
                    GAB item = GAB_List[listBox.SelectedIndex];
                   
                    MediaPlay(item.URL);
                }
            }
            catch (System.Exception ex)
            {
                // Handle the exception
                LogException(ex);
            }
        }
        #endregion

        #region Media Actions
        private void Stop()
        {
            try
            {
                // Both transport buttons are disabled here; only MediaPlay enables them again.
                GABPlayer.Stop();
                isPlaying = false;
                btnPlayPause.IsEnabled = false;
                btnStop.IsEnabled = false;
            }
            catch (Exception ex)
            {
                // Handle the exception
                LogException(ex);
            }
        }

        private void MediaPlay(string URL)
        {
            try
            {
                // The Uri constructor throws for a relative or malformed address, and that
                // exception is logged before the player source or the buttons change.
                GABPlayer.Source = new Uri(URL);
                GABPlayer.Play();
                isPlaying = true;
                btnPlayPause.IsEnabled = true;
                btnStop.IsEnabled = true;

                // While playing, the button shows the pause icon, the action it will take next.
                var bi3 = new BitmapImage();
                bi3.BeginInit();
                bi3.UriSource = new Uri("Images/pause.png", UriKind.Relative);
                bi3.EndInit();
                ImagePlayPause.Source = bi3;
                bi3 = null;
            }
            catch (Exception ex)
            {
                // Handle the exception
                LogException(ex);
            }
        }

        private void MediaStop(object sender, EventArgs e)
        {
            Stop();
        }

        private void MediaPlayPause(object sender, EventArgs e)
        {
            try
            {
                // The icon swapped in below shows what the button will do on the next click: play
                // after pausing, pause after resuming.
                if (isPlaying)
                {
                    GABPlayer.Pause();
                    isPlaying = false;

                    var bi3 = new BitmapImage();
                    bi3.BeginInit();
                    bi3.UriSource = new Uri("Images/play.png", UriKind.Relative);
                    bi3.EndInit();
                    ImagePlayPause.Source = bi3;
                    bi3 = null;
                }
                else
                {
                    GABPlayer.Play();
                    isPlaying = true;

                    var bi3 = new BitmapImage();
                    bi3.BeginInit();
                    bi3.UriSource = new Uri("Images/pause.png", UriKind.Relative);
                    bi3.EndInit();
                    ImagePlayPause.Source = bi3;
                    bi3 = null;
                }
            }
            catch (Exception ex)
            {
                // Handle the exception
                LogException(ex);
            }
        }
        #endregion

        private void AboutGAB(object sender, EventArgs e)
        {
            try
            {
                System.Reflection.AssemblyName assemblyName = new System.Reflection.AssemblyName(System.Reflection.Assembly.GetExecutingAssembly().FullName);
                string sName = assemblyName.Name;

                MessageBox.Show("Site: maker.example" + Environment.NewLine
                     + "Contact: contact@maker.example" + Environment.NewLine
                     + "Content: content.example" + Environment.NewLine + "Copyright 2013 - 2018 Sample Author"
                    + Environment.NewLine + "Version: " + assemblyName.Version.Major.ToString() + "." +
                        assemblyName.Version.Minor.ToString() + "." + assemblyName.Version.Build + "." +
                        assemblyName.Version.Revision.ToString(), sName, MessageBoxButton.OK, MessageBoxImage.Asterisk); 
            }
            catch (System.Exception ex)
            {
                // Handle the exception
                LogException(ex);
            }
        }

        private void LogException(Exception ex)
        {
            // Only the message is written; the exception type and stack trace are dropped.
            Console.WriteLine("Error: " + ex.Message);
        }

    }
}

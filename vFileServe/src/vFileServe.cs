/*
 * Hosts a single server panel in a window and configures it from the command line before the
 * server starts. The designer defaults (port 4225, 500 messages, exit not allowed, requested files
 * logged) are applied first. Each recognized argument then overrides one of them in order. A help
 * request, a missing or invalid value, or an unknown option ends the process before the window
 * appears. The server is started from the Load handler, which also hooks the panel's title
 * callback, and it is stopped again when the form closes.
 */
using System;
using System.Windows.Forms;

namespace vFileServe
{
    public partial class vFileServe : Form
    {
        #region Constructor
        public vFileServe()
        {
            // This must run first because it creates mainPanel1 and sets its designer defaults,
            // which the parsing below reads (the help text shows MaxMessages) and overwrites.
            InitializeComponent();

            // set the initial paths of our application:
            System.Console.WriteLine("CWD:" + System.IO.Directory.GetCurrentDirectory());

            // When DesignMode is true, default directories are not added and no arguments are
            // parsed, so the panel keeps only its designer settings.
            if(!DesignMode)
            {
                // Read command line for settings:
                try
                {
                    // add the standard paths. These can be overwritten later by specifying
                    // different directories in the command line. The system also counts the
                    // directories that were added so that the user can only delete the ones
                    // the command line didn't add.
                    mainPanel1.AddDefaultDataDirs();

                    // Index 0 of GetCommandLineArgs is the program itself, which is why the loop
                    // starts at 1; arguments are applied left to right, so a later duplicate
                    // option overrides an earlier one.
                    string[] cmdline = Environment.GetCommandLineArgs();
                    for (int i = 1; i < cmdline.Length; i++)
                    {
                        // Matching uses StartsWith, so "--helpme" or "?x" also trigger help.
                        // Options before this one have already been applied, and options after it
                        // are never looked at because the process exits with code 0.
                        if (cmdline[i].StartsWith("--help") || cmdline[i].StartsWith("-help") || cmdline[i].StartsWith("help") || cmdline[i].StartsWith("?"))
                        {
                            System.Console.WriteLine("");
                            System.Console.WriteLine("Available command line parameters:");
                            System.Console.WriteLine("");
                            System.Console.WriteLine("--help");
                            System.Console.WriteLine("  Shows this list.");
                            System.Console.WriteLine("");
                            System.Console.WriteLine("--settings=file");
                            System.Console.WriteLine("  Loads root directory settings from the specified file.");
                            System.Console.WriteLine("");
                            System.Console.WriteLine("--port=number");
                            System.Console.WriteLine("  Sets the port on which to accept incoming connections.");
                            System.Console.WriteLine("");
                            System.Console.WriteLine("--logfile=file");
                            System.Console.WriteLine("  Specifies a file to which log messages with the tag [log] should be written.");
                            System.Console.WriteLine("");
                            System.Console.WriteLine("--xmlfile=file");
                            System.Console.WriteLine("  Specifies a file to which log messages with the tag [xml] should be written.");
                            System.Console.WriteLine("");
                            System.Console.WriteLine("--cacheprefix=prefix");
                            System.Console.WriteLine("  Sets the prefix path for the cache directory.");
                            System.Console.WriteLine("");
                            System.Console.WriteLine("--allowexit");
                            System.Console.WriteLine("  If specified, vFileServe can be closed via a message from a connected device.");
                            System.Console.WriteLine("");
                            System.Console.WriteLine("--unixmode");
                            System.Console.WriteLine("  Specify this when running on machines that use unix style paths.");
                            System.Console.WriteLine("");
                            System.Console.WriteLine("--maxmessages=number");
                            System.Console.WriteLine("  Sets how many messages should be shown at a time in the message window. Default is " + this.mainPanel1.MaxMessages);
                            System.Console.WriteLine("");
                            System.Console.WriteLine("--disable_msg_info");
                            System.Console.WriteLine("  By default the information messages are not shown (and not written to the console). The user can still activate them in the GUI again, though.");
                            System.Console.WriteLine("");
                            System.Console.WriteLine("--disable_msg_warning");
                            System.Console.WriteLine("  By default the warning messages are not shown (and not written to the console). The user can still activate them in the GUI again, though.");
                            System.Console.WriteLine("");
                            System.Console.WriteLine("--disable_msg_error");
                            System.Console.WriteLine("  By default the error messages are not shown (and not written to the console). The user can still activate them in the GUI again, though.");
                            System.Console.WriteLine("");
                            System.Console.WriteLine("--disable_requested_files");
                            System.Console.WriteLine("  Disables the logging of requested files.");
                            System.Environment.Exit(0);
                        }
                        else if (cmdline[i].StartsWith("--settings"))
                        {
                            // Any exception from LoadSettingsFile in the three forms below is
                            // reported here as a settings failure, and the process exits with code
                            // 1.
                            try
                            {
                                if (cmdline[i].StartsWith("--settings="))
                                {
                                    // "--settings=" is exactly 11 characters, so length 11 means
                                    // nothing follows the '='; "--settings=a.xml" gives
                                    // Substring(11) = "a.xml".
                                    if (cmdline[i].Length == 11)
                                    {
                                        System.Console.WriteLine("Missing argument for --settings=");
                                        Environment.Exit(1);
                                    }
                                    else
                                    {
                                        mainPanel1.LoadSettingsFile(
                                            cmdline[i].Substring(11));
                                    }
                                }
                                else if(cmdline[i] == "--settings")
                                {
                                    //  Only --settings, settings file must be the next command line option
                                    if(i+1 < cmdline.Length)
                                    {
                                        // The two-argument form takes the next argument as the
                                        // file, and ++i skips it so the loop does not try to parse
                                        // that file name as an option.
                                        mainPanel1.LoadSettingsFile(cmdline[i+1]);
                                        ++i;
                                    }
                                    else
                                    {
                                        System.Console.WriteLine("missing argument for --settings");
                                        Environment.Exit(1);
                                    }
                                }
                                else
                                {
                                    // Reached when text follows "--settings" directly without '=',
                                    // e.g. "--settingsa.xml" gives Substring(10) = "a.xml".
                                    mainPanel1.LoadSettingsFile(
                                        cmdline[i].Substring(10));
                                }
                            }
                            catch (Exception e)
                            {
                                System.Console.WriteLine( String.Format("Failed to load settings file: {0}",
                                    e.Message));
                                Environment.Exit(1);
                            }
                        }
                        else if (cmdline[i].StartsWith("--port"))
                        {
                            if (cmdline[i].StartsWith("--port="))
                            {
                                // "--port=" is 7 characters long, so length 7 means the value is
                                // empty.
                                if (cmdline[i].Length == 7)
                                {
                                    System.Console.WriteLine("Missing argument for --port=");
                                    Environment.Exit(1);
                                }
                                else
                                {
                                    // ushort.Parse throws for non-numeric text or values above
                                    // 65535 (e.g. "--port=70000"). No local catch exists here, so
                                    // the outer catch handles it and exits with code 1.
                                    mainPanel1.Port = ushort.Parse(
                                        cmdline[i].Substring(7));
                                }
                            }
                            else if(cmdline[i] == "--port")
                            {
                                //  Only --port, port must be the next command line option
                                if(i+1 < cmdline.Length)
                                {
                                    mainPanel1.Port = ushort.Parse(cmdline[i+1]);
                                    // Skips the consumed port value so it is not treated as the
                                    // next option.
                                    ++i;
                                }
                                else
                                {
                                    System.Console.WriteLine("missing argument for --port");
                                    Environment.Exit(1);
                                }
                            }
                            else
                            {
                                // Accepts a value glued to the option, e.g. "--port8080" gives
                                // "8080".
                                mainPanel1.Port = ushort.Parse(cmdline[i].Substring(6));
                            }
                        }
                        else if (cmdline[i].StartsWith("--logfile"))
                        {
                            if (cmdline[i].StartsWith("--logfile="))
                            {
                                // "--logfile=" is 10 characters, so length 10 means the file name
                                // is empty.
                                if (cmdline[i].Length == 10)
                                {
                                    System.Console.WriteLine("missing argument for --logfile=");
                                    Environment.Exit(1);
                                }
                                else
                                {
                                    mainPanel1.EnableLogfile(cmdline[i].Substring(10));
                                }
                            }
                            else if(cmdline[i] == "--logfile")
                            {
                                //  Only --logfile, file must be the next command line option
                                if(i+1 < cmdline.Length)
                                {
                                    // The next argument is taken as the log file name even if it
                                    // starts with "--", and ++i skips it.
                                    mainPanel1.EnableLogfile(cmdline[i+1]);
                                    ++i;
                                }
                                else
                                {
                                    System.Console.WriteLine("missing argument for --logfile");
                                    Environment.Exit(1);
                                }
                            }
                            else
                            {
                                // Glued form: "--logfileout.log" gives Substring(9) = "out.log".
                                mainPanel1.EnableLogfile(cmdline[i].Substring(9));
                            }
                        }
                        else if (cmdline[i].StartsWith("--xmlfile"))
                        {
                            if (cmdline[i].StartsWith("--xmlfile="))
                            {
                                // "--xmlfile=" is also 10 characters, the same length as
                                // "--logfile=", so the same checks and offsets apply.
                                if (cmdline[i].Length == 10)
                                {
                                    System.Console.WriteLine("missing argument for --xmlfile=");
                                    Environment.Exit(1);
                                }
                                else
                                {
                                    mainPanel1.EnableXmlfile(cmdline[i].Substring(10));
                                }
                            }
                            else if(cmdline[i] == "--xmlfile")
                            {
                                //  Only --xmlfile, file must be the next command line option
                                if(i+1 < cmdline.Length)
                                {
                                    mainPanel1.EnableXmlfile(cmdline[i+1]);
                                    ++i;
                                }
                                else
                                {
                                    System.Console.WriteLine("missing argument for --xmlfile");
                                    Environment.Exit(1);
                                }
                            }
                            else
                            {
                                // Glued form: "--xmlfileout.xml" gives Substring(9) = "out.xml".
                                mainPanel1.EnableXmlfile(cmdline[i].Substring(9));
                            }
                        }
                        else if (cmdline[i].StartsWith("--cacheprefix"))
                        {
                            if (cmdline[i].StartsWith("--cacheprefix="))
                            {
                                // "--cacheprefix=" is 14 characters, so length 14 means the prefix
                                // is empty.
                                if (cmdline[i].Length == 14)
                                {
                                    System.Console.WriteLine("missing argument for --cacheprefix=");
                                    Environment.Exit(1);
                                }
                                else
                                {
                                    mainPanel1.CachePrefix = cmdline[i].Substring(14);
                                }
                            }
                            else if(cmdline[i] == "--cacheprefix")
                            {
                                //  Only --cacheprefix, prefix must be the next command line option
                                if(i+1 < cmdline.Length)
                                {
                                    // The next argument becomes the cache prefix unchanged, and
                                    // ++i skips it.
                                    mainPanel1.CachePrefix = cmdline[i+1];
                                    ++i;
                                }
                                else
                                {
                                    System.Console.WriteLine("missing argument for --cachePrefix");
                                    Environment.Exit(1);
                                }
                            }
                            else
                            {
                                // Glued form: "--cacheprefixtmp" gives Substring(13) = "tmp".
                                mainPanel1.CachePrefix = cmdline[i].Substring(13);
                            }
                        }
                        else if (cmdline[i] == "--allowexit")
                        {
                            // Only an exact match is recognized; "--allowexit=true" falls through
                            // to the unknown-option branch.
                            mainPanel1.AllowExit = true;
                        }
                        else if (cmdline[i] == "--unixmode")
                        {
                            // Accepted so that older command lines still run; it only prints a
                            // notice and changes no setting.
                            System.Console.WriteLine("--unixmode is no longer needed, as it is detected automatically");
                        }
                        else if (cmdline[i].StartsWith("--maxmessages"))
                        {
                            // At least two characters must follow "--maxmessages" (13 characters),
                            // i.e. the separator plus one digit, so the minimum valid length is
                            // 15. Unlike the options above, there is no separate-argument form:
                            // "--maxmessages" alone exits with code 1.
                            if(cmdline[i].Length <= "--maxmessages".Length+1)
                            {
                                System.Console.WriteLine("missing argument for --maxmessages=");
                                Environment.Exit(1);
                            }

                            // put the rest of the string into maxmessages
                            string maxmessages = cmdline[i].Substring("--maxmessages".Length+1);    
                            // The character after "--maxmessages" is skipped whatever it is, so
                            // "--maxmessages=200" gives "200". Convert.ToInt32 throws on
                            // non-numeric text, which the outer catch turns into exit code 1.
                            mainPanel1.MaxMessages = System.Convert.ToInt32(maxmessages);
                        }

                        else if (cmdline[i] == "--disable_msg_info")
                        {   
                            // Passing false turns off the Message type in the panel's message
                            // filter; each of the three options affects only its own message type.
                            mainPanel1.SetMessageFilter(vFileServeBase.MessageEntry.MessageType.Message, false);
                        }   
                        else if (cmdline[i] == "--disable_msg_warning")
                        {   
                            mainPanel1.SetMessageFilter(vFileServeBase.MessageEntry.MessageType.Warning, false);
                        }
                        else if (cmdline[i] == "--disable_msg_error")
                        {      
                            mainPanel1.SetMessageFilter(vFileServeBase.MessageEntry.MessageType.Error, false);
                        }
                        else if (cmdline[i] == "--disable_requested_files")
                        {
                            // Overrides the designer default of true.
                            mainPanel1.LogRequestedFiles = false;
                        }

                        else
                        {
                            // Anything not matched above, including extra free-standing values,
                            // stops startup with code 1 instead of being ignored.
                            System.Console.WriteLine( String.Format("Unknown command line option '{0}'", cmdline[i]));
                            System.Console.WriteLine("Execute this program with option '--help' to see a list of all supported commands.");
                            Environment.Exit(1);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Catches any exception thrown by the loop that a branch did not handle, such
                    // as ushort.Parse or Convert.ToInt32 failures, as well as errors from
                    // AddDefaultDataDirs, and exits with code 1.
                    System.Console.WriteLine( String.Format("Error on loading settings file: {0}",
                        e.Message));
                    Environment.Exit(1);
                }
            }


            // Registered after parsing, so the server starts with the final port and settings;
            // nothing here runs until the form's Load event fires.
            Load += delegate(object o, EventArgs e)
            {
                // start the server after the form was loaded so that playlet doesn't
                // have to paint everything we do here:
                mainPanel1.StartServer();

                // Sets the caption once immediately. The callback below is assigned only
                // afterwards, so changes the panel reports before this point are not reported
                // through it.
                TitleTextChanged(); // set the title string

                // call "TitleTextChanged()" whenever the title should be changed:
                mainPanel1.titleTextChanged = TitleTextChanged;
            };
        }
        #endregion

        #region TitleTextChanged
        /// <summary>
        /// Copies the panel's current title text into the form caption. It is called once on Load
        /// and afterwards whenever the panel invokes its titleTextChanged delegate.
        /// </summary>
        private void TitleTextChanged()
        {
            Text = mainPanel1.GetTitleText();
        }
        #endregion

        #region Closing_Event
        /// <summary>
        /// Wired to FormClosing in the designer code, so the server is stopped whenever the window
        /// is about to close.
        /// </summary>
        private void vFileServe_FormClosing(object sender,
            FormClosingEventArgs e)
        {
            mainPanel1.StopServer();
        }
        #endregion
    }
}

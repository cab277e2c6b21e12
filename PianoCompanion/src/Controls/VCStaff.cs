/*
 * A view that shows a chord or scale on a music staff drawn by scripts inside an embedded web
 * view. Setting Chord or Scale only asks for a layout. The first layout that has either one
 * creates the web view and loads a page holding all the staff scripts. Every layout then sends the
 * chord and scale to the page as a JavaScript object of note names with octaves, and sizes the web
 * view. Page events come back through the staff URL scheme to OnStaffEvent.
 */
#region Using

using System;
using System.Linq;
using Foundation;
using UIKit;
using CoreGraphics;
using PianoCompanion.Engine.Services;
using Zendelix.Services;
using System.Collections.Specialized;

#endregion

namespace PianoCompanion.Controls
{
    public sealed partial class VCStaff : UIView
    {
        /// <summary>
        /// ShowChord draws nothing while IsBass is true.
        /// </summary>
        public bool IsBass { private get; set; }
        public int? Octave
        {
            set
            {
                this._octave = value;
            }
        }

        public Chord Chord
        {
            set
            {
                this._chord = value;
                this.setupWebView();
            }
        }
        public Scale Scale
        {
            set
            {
                this._scale = value;
                this.setupWebView();
            }
        }

        private float Zoom
        {
            get
            {
                // Grows by 0.3 per Version above 3 before device scaling. For example, Version 5
                // gives 25 + 0.6 = 25.6.
                return (float)Utils.DeviceSize(25 + ((MainApp.Instance.Settings.Version - 3) * 0.3f), 0);
            }
        }
        
        /// <summary>
        /// settings is not kept. staffScripts supplies every script and the script builder.
        /// </summary>
        public VCStaff(StaffScripts staffScripts, Engine.Services.Settings settings)
        {
            BackgroundColor = UIColor.Clear;
            this._staffScripts = staffScripts;
        }

        public VCStaff() : this(null, null)
        {
        }

        /// <summary>Parks the staff in its pool (hidden) or brings it back into use.</summary>
        public void Sitting(bool sitting)
        {
            this.Hidden = sitting;
        }

        /// <summary>Gets the staff ready again: it is drawn anew on the next layout.</summary>
        public void Awake()
        {
            this.SetNeedsLayout();
        }

        /// <summary>Asks for a layout pass, which loads the staff page once and shows the chord or scale.</summary>
        private void setupWebView()
        {
            this.SetNeedsLayout();
        }
        
        public override void LayoutSubviews()
        {
            base.LayoutSubviews();
            // Runs once, guarded by _setup; later layouts only update the page and the frame.
            // Nothing is built until a chord or scale is set.
            if (!this._setup && (this._chord != null || this._scale != null))
            {
                this._setup = true;
                this._webview = new StaffWebView(this.OnStaffEvent);

                this.AddSubview(this._webview as UIView);
                var es6Promise = (string)this._staffScripts.SheetScripts["es6-promise"];
                var webScripts = this._staffScripts.WebScripts;
                var sourceJs = (string)this._staffScripts.SheetScripts["source"];
                var trebleFontJs = (string)this._staffScripts.SheetScripts["treble_font"];
                var bassFontJs = (string)this._staffScripts.SheetScripts["bass_font"];
                var bravuraJs = (string)this._staffScripts.SheetScripts["bravura_1.18"];
                // The page body calls staffLoaded on load and provides the container div. The base
                // URL lets relative resources resolve from StaffScripts.BasePath.
                var jquery = (string)this._staffScripts.SheetScripts["jquery"];

                (this._webview as UIWebView).LoadHtmlString(
                "<html>" +
                    "<head>" +
                        "<script type='text/javascript'>" +
                            jquery +
                        "</script>" +

                        "<script type='text/javascript'>" +
                            es6Promise +
                        "</script>" +

                        "<script type='text/javascript'>" +
                            webScripts +
                        "</script>" +

                        "<script type='text/javascript'>" +
                            sourceJs +
                        "</script>" +
                        "<script type='text/javascript'>" +
                            trebleFontJs +
                        "</script>" + 
                        
                        "<script type='text/javascript'>" +
                            bassFontJs +
                        "</script>" + 
                        
                        "<script type='text/javascript'>" +
                            bravuraJs +
                        "</script>" + 
                        
                        "<style> html, body { overflow: hidden; margin: 0; padding: 0; border: 0 none; } </style>" +

                    "</head>" +
                    "<body style='background-color:transparent' onload='staffLoaded()'>" +
                        "<div id='container' width='100%' />" +
                    "</body>" +
                "</html>", new NSUrl(Engine.Services.StaffScripts.BasePath, true));
                (this._webview as UIView).UserInteractionEnabled = false;
            }
            // When DeviceSize(1, 0) + Version is below 3, the scale uses the plain octave at both
            // ends. Otherwise it starts one octave lower, and an octave above 6 ends at 0. The web
            // view then takes the width less 10 and the height less 30 (Version 4 on) or 60, plus
            // two Zoom.
            if (this._setup)
            {
                if (Utils.DeviceSize(1, 0) + MainApp.Instance.Settings.Version < 3)
                {                    
                    if (this._chord != null) this.ShowChord(this._chord, this._octave);
                    if (this._scale != null) this.ShowScale(this._scale, this._octave, this._octave);
                }else
                {
                    if (this._chord != null) this.ShowChord(this._chord, this._octave);
                    if (this._scale != null) this.ShowScale(this._scale, this._octave - 1, this._octave > 6 ? 0 : this._octave);
                }
                (this._webview as UIView).Frame = new CGRect(1f, 1f, this.Frame.Width - 10f, (this.Frame.Height - (MainApp.Instance.Settings.Version >= 4 ? 30f : 60f)) + 2 * this.Zoom);
                ((UIView)this._webview).UserInteractionEnabled = false;
            }
        }

        public void ShowChord(Chord chord, int? octave)
        {
            this.Reset();
            // After clearing, returns when no chord is set on the view, none is passed, or the
            // staff is a bass staff.
            if (this._chord == null || chord == null || this.IsBass != false)
            {
                return;
            }

            // One entry per chord note, spelled as the chord spells it, in the octave of its letter (C4 = 60: B#4 sounds 72, Cb5 71); the last is 0.
            string[] chordNotes = chord.NotesString.Replace("♭", "b").Replace("♯", "#").Replace("𝄫", "bb").Replace("𝄪", "##").Split(' ');
            // The octave defaults to 4 when none is set.
            int[] midi = chord.GetFormulaUsingOctave(octave ?? 4);
            string notesJs = "var chordNotes = {";
            for (int i = 0; i < chordNotes.Length && i < midi.Length; i++)
            {
                // accidental is sharps minus flats. Taking it off the MIDI number before dividing
                // gives the letter's octave; for example, F# at 66 gives (66 − 1) / 12 − 1 = 4.
                int accidental = chordNotes[i].Count(c => c == '#') - chordNotes[i].Count(c => c == 'b');
                // Pairs names and MIDI numbers only as far as both lists reach. The trailing comma
                // before the closing brace is accepted in a JavaScript object literal.
                notesJs += "\"" + chordNotes[i] + "/" + ((midi[i] - accidental) / 12 - 1) + "\": " + (i == chordNotes.Length - 1 ? 0 : 1) + ", ";
            }
            notesJs += "};";

            var runScript = this._staffScripts.CreateNewScript(notesJs);
			
			this._webview.ExecJS(runScript);
        }


        public void Reset()
        {
            // Does nothing before the web view exists.
            this._webview?.ExecJS("clear()");
        }



        public void ShowScale(Scale scale, int? start, int? end)
        {
            // Unlike ShowChord, this stores the scale on the view.
            this._scale = scale;
            this.Reset();
            // The start defaults to 5 when no octave is given; the end may be null.
            int[] notes = scale.GetScaleFormula(start ?? 5, end);
            string[] names = scale.NoteNames;

            // Each note spelled as the scale spells it, in the octave of its letter (C4 = 60: B♯ of MIDI 72 is B#/4).
            string notesJs = "var scaleNotes = {";
            int i = 0;
            foreach (int note in notes)
            {
                // Names are reused in a cycle when there are more notes than names. For example,
                // the eighth note of a seven-name scale takes the first name.
                string noteName = names[i % names.Length].Replace("♭", "b").Replace("♯", "#").Replace("𝄫", "bb").Replace("𝄪", "##");

                string added = "";
                // Sharps are subtracted and flats added back before the octave division. For
                // example, Bb at 70 gives (70 + 1) / 12 − 1 = 4.
                notesJs += "\"" + noteName + "/" + ((note - noteName.Count(c => c == '#') + noteName.Count(c => c == 'b')) / 12 - 1) + added + "\": 1";
                if (i != notes.Length - 1)
                    notesJs += ",";
                i++;
            }
            notesJs += "};";

            var runScript = this._staffScripts.CreateNewScript(notesJs);
			
			this._webview.ExecJS(runScript);
        }

        /// <summary>
        /// Any event makes the view fully opaque. Quotes are stripped from noteHighlightedEvent
        /// arguments. scaleNoteClickedEvent's index becomes a note number; for example, index 3
        /// gives (24 % 12) + 60 = 60, with no 12 added because 24 &gt; 7.
        /// </summary>
        private void OnStaffEvent(object sender, EventArgs e)
        {
            this.Alpha = 1f;
            var args = TriggeredEventArgs.CreateEvent((StringDictionary)sender);
            if (args.EventName == "noteHighlightedEvent")
            {
                args.arguments = args.arguments.Replace("'", "");
            }
            else if (args.EventName == "scaleNoteClickedEvent")
            {
                args.arguments = ((int.Parse(args.arguments) + 21) % 12 + 60 + (int.Parse(args.arguments) + 21 > 7 ? 0 : 12)) + "";
            }
            
        }


        private StaffScripts _staffScripts;
        private Chord _chord;
        Scale _scale;
        IStaffView _webview;
        private bool _setup;
        private int? _octave;

        public interface IStaffView
        {
            /// <summary>
            /// Runs a script in the page and returns its result as a string.
            /// </summary>
            string ExecJS(string script);
        }
    }

    internal sealed partial class StaffWebView : UIWebView, VCStaff.IStaffView
    {
        public StaffWebView(EventHandler bridgeSet)
        {
            // The page reports an event by loading "staff://EVENT?ARGUMENTS"; it reaches bridgeSet as a StringDictionary.
            ShouldStartLoad = (webView, request, navigationType) =>
            {
                // Every other URL loads normally.
                if (request.Url.Scheme != "staff") return true;
                bridgeSet(new StringDictionary { { "event", request.Url.Host }, { "arguments", Uri.UnescapeDataString(request.Url.Query ?? "") } }, EventArgs.Empty);
                // Returning false cancels the staff: navigation, so the loaded page stays in
                // place.
                return false;
            };
        }

        public string ExecJS(string script)
        {
            return EvaluateJavascript(script);
        }
    }

}

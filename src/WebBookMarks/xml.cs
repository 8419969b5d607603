/*
 * Plain data classes hold the program's settings, users, bookmark tree, icons and language texts,
 * shaped for XmlSerializer with public fields and parameterless constructors. Some classes have
 * Clone methods that copy their fields into a fresh object. treeelements.Clone goes one level
 * deeper and clones every list entry. The two icon classes keep a Bitmap out of the XML and carry
 * it instead as PNG bytes in a byte array property, which encodes on read and decodes on write.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace CymeTro {
    // Objects to keep programm configuration
    // common xml datastructure for windows consumers
    public class xmlresult {
        public int position;
        /// <summary>
        /// Defaults to an empty string, so a new result has text that is never null until it is
        /// assigned.
        /// </summary>
        public string text = "";
    }

    // Controls definition in the desk
    public class monitor {
        public string name;
        public int x;
        public int y;
        public int height;
        public int width;
    }

    public class monitors {
        public int width;
        public int height;
        /// <summary>
        /// Not initialised here, so it stays null until it is assigned or filled by
        /// deserialization.
        /// </summary>
        public List<monitor> items;
    }

    // behavior
    public class control {
        public string defaultlanguage;
        public Point lastposition;        
        public bool savelastposition;

        public bool ontop;
        public bool showeye;

        public monitor refmonitor;

        public bool border_x;
        public bool border_y;

        /// <summary>
        /// Copies every field one by one. lastposition is a Point struct and is copied by value.
        /// refmonitor is a class reference, so the copy and the original share the same monitor
        /// object.
        /// </summary>
        public control Clone() {
            control retValue;
            retValue = new control();
            retValue.defaultlanguage = this.defaultlanguage;
            retValue.lastposition = this.lastposition;
            retValue.savelastposition = this.savelastposition;
            retValue.ontop = this.ontop;
            retValue.showeye = this.showeye;
            retValue.refmonitor = this.refmonitor;
            retValue.border_x = this.border_x;
            retValue.border_y = this.border_y;
            return retValue;
        }

    }

    public class user {
        public string name;
        public int index;
        public string password;
        public string email;
        public string language;

        public bool autologin;
        public bool savepassword;

        public bool showlink;
        public bool openalloption;

        public string dbversion;

        /// <summary>
        /// Every field is a string, int or bool, so the copy shares no changeable state with the
        /// original.
        /// </summary>
        public user Clone() {
            user retValue;
            retValue = new user();
            retValue.name = this.name;
            retValue.index = this.index;            
            retValue.password = this.password;
            retValue.email = this.email;
            retValue.language = this.language;
            retValue.autologin = this.autologin;
            retValue.savepassword = this.savepassword;
            retValue.showlink = this.showlink;
            retValue.openalloption = this.openalloption;
            retValue.dbversion = this.dbversion;
            return retValue;
        }
    }

    public class users {                
        public List<user> items;
    }

    public class treeelement {
        public string action;

        public int index;
        public int pointer;
        public int folder;
          
        public string text;
        public string link;
        public string browser;

        public treeelement Clone() {
            treeelement retValue;
            retValue = new treeelement();
            retValue.action = this.action;
            retValue.index = this.index;
            retValue.pointer = this.pointer;
            retValue.folder = this.folder;
            retValue.text = this.text;
            retValue.link = this.link;
            retValue.browser = this.browser;
            return retValue;
        }
    }

    public class treeelements {
        public bool commercial;
        public int userindex;
        public List<treeelement> items;

        /// <summary>
        /// Makes a deeper copy than the other Clone methods by cloning each element into a new
        /// list. A null items stays null in the copy, and an empty list gives a new empty list.
        /// </summary>
        public treeelements Clone() {
            treeelements retValue;

            retValue = new treeelements();
            retValue.commercial = this.commercial;
            retValue.userindex = this.userindex;
            if (this.items != null) {
                retValue.items = new List<treeelement>();
                foreach (treeelement etreeelement in this.items) {
                    retValue.items.Add(etreeelement.Clone());
                }
            }
            return retValue;
        }

    }

    public class treeelementsall {
        public List<treeelements> items;
    }

    
    public class webicon {
        public string status;

        public int index;

        public string url;

        /// <summary>
        /// Kept out of the XML. The iconserialized property below carries the image under the
        /// element name icon instead.
        /// </summary>
        [XmlIgnore]
        public Bitmap icon { get; set; }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("icon")]
        public byte[] iconserialized {
            // Encodes the current bitmap as PNG on every read, so a caller gets a fresh array each
            // time. A null icon gives null.
            get {
                if (this.icon == null) {
                    return null;
                }

                using (var ms = new MemoryStream()) {
                    this.icon.Save(ms, ImageFormat.Png);
                    return ms.ToArray();
                }
            }
            set {
                if (value == null) {
                    this.icon = null;
                }
                else {
                    // Decodes the bytes through a temporary Bitmap and then copies it with new
                    // Bitmap(bm). The copy stays usable after both the stream and the decoded
                    // image are disposed at the end of the using blocks.
                    using (var ms = new MemoryStream(value))
                    using (var bm = new Bitmap(ms)) {
                        this.icon = new Bitmap(bm);
                    }
                }
            }
        }

    }

    public class webicons {
        public List<webicon> items;
    }


    /// <summary>
    /// Uses the same PNG byte-array scheme as webicon, but it is identified by a name instead of an
    /// index and url.
    /// </summary>
    public class stdicon {
        
        public string name;
        
        [XmlIgnore]
        public Bitmap icon { get; set; }

        
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [XmlElement("icon")]
        public byte[] iconserialized {
            get {
                if (this.icon == null) {
                    return null;
                }

                using  (var ms = new MemoryStream()) {
                    this.icon.Save(ms, ImageFormat.Png);
                    return ms.ToArray();
                }
            }
            set {
                if (value == null) {
                    this.icon = null;
                }
                else
                {
                    using (var ms = new MemoryStream(value))
                    using (var bm = new Bitmap(ms)) {
                        this.icon = new Bitmap(bm);
                    }
                }
            }
        }

    }


    public class stdicons {
        public List<stdicon> items;
    }


    public class language {
        public string languagename;

        public string control;

        public string text;

    }

    public class languages {
        public List<language> items;

        /// <summary>
        /// This default applies only when an object is built without reading a file. A deserialized
        /// version element replaces it.
        /// </summary>
        public string version = "001.00";

    }


}

/*
 * Describes, as XML data shapes, what is exchanged with the digital storage service: index
 * descriptions, their metadata, per-member read/write grants, listing summaries and paged query
 * results. Every public property wraps one private field. Each setter stores the value and then
 * raises PropertyChanged with the property's name, so listeners see every assignment, even one
 * that repeats the current value. XmlSerializer writes these types in the XML namespace set by
 * XmlType and emits elements in the Order given on each property, naming each element after its
 * property. Types nest: IndexInfo holds Index objects, an Index holds one IndexMetadata and
 * IndexSecurityMember entries, and each of those points to a Member with its MemberTag list.
 */
namespace IxreNex.ADD.DigitalStorageServiceReference {
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MemberTag : object, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Enum values are written by member name. If incoming XML holds a name the enum lacks,
        /// deserialization fails instead of falling back to a default.
        /// </summary>
        private MemberTagType typeField;
        
        /// <summary>
        /// XmlElement here does not set IsNullable, so a null text is left out of the XML rather
        /// than written as an empty element.
        /// </summary>
        private string textField;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public MemberTagType type {
            get {return this.typeField;}
            set {
                // The field is assigned before the event fires, so a handler that reads type sees
                // the new value.
                this.typeField = value;
                this.RaisePropertyChanged("type");
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string text {
            get {
                return this.textField;
            }
            set {
                // There is no equality check, so assigning the same string again still raises
                // PropertyChanged.
                this.textField = value;
                this.RaisePropertyChanged("text");
            }
        }
        
        /// <remarks/>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            // Copying the delegate to a local before the null test means that a handler removed on
            // another thread between the test and the call cannot turn the call into a null
            // dereference.
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // Listeners such as data bindings match on the name string. Each setter's literal
                // must equal its public property name, so renaming a property means renaming that
                // literal too.
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Member : object, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// The guid is kept as plain text. Nothing here checks that it parses as a Guid, so any
        /// string round-trips unchanged.
        /// </summary>
        private string guidField;
        
        /// <summary>
        /// XmlArray writes one MemberTags wrapper element with a MemberTag child per entry. A null
        /// array writes no wrapper, and an empty array writes an empty wrapper, so on reading they
        /// come back as null and as a zero-length array respectively.
        /// </summary>
        private MemberTag[] memberTagsField;
        
        /// <summary>
        /// Member and MemberTag each have a property named type, but of different enum types. The
        /// two XML elements share the name type and are told apart only by their parent element.
        /// </summary>
        private MemberType typeField;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string guid {
            get {return this.guidField;}
            set {
                this.guidField = value;
                this.RaisePropertyChanged("guid");
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlArrayAttribute(Order=1)]
        public MemberTag[] MemberTags {
            get {return this.memberTagsField;}
            set {
                // Notification happens only when the array reference is replaced. Changing an
                // element inside the current array raises nothing.
                this.memberTagsField = value;
                this.RaisePropertyChanged("MemberTags");
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public MemberType type {
            get {return this.typeField;}
            set {
                this.typeField = value;
                this.RaisePropertyChanged("type");
            }
        }
        
        /// <remarks/>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class IndexSecurityMember : object, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// The index is a string, not an Index reference. Nothing in this type ties it to an Index
        /// instance.
        /// </summary>
        private string indexField;
        
        /// <summary>
        /// When member is null, its element is omitted and the field reads back as null.
        /// </summary>
        private Member memberField;
        
        /// <summary>
        /// Like the other enum fields, application is a value type, so it is always written, even
        /// when never assigned.
        /// </summary>
        private ApplicationType applicationField;
        
        /// <summary>
        /// The read and write flags are bools, so they are always written. When an incoming element
        /// is missing, the field keeps its default of false, so an absent flag grants nothing.
        /// </summary>
        private bool readField;
        
        private bool writeField;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string index {
            get {return this.indexField;}
            set {
                this.indexField = value;
                this.RaisePropertyChanged("index");
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public Member member {
            get {return this.memberField;}
            set {
                this.memberField = value;
                this.RaisePropertyChanged("member");
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public ApplicationType application {
            get {return this.applicationField;}
            set {
                this.applicationField = value;
                this.RaisePropertyChanged("application");
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool read {
            get {return this.readField;}
            set {
                this.readField = value;
                // Order 3 and Order 4 make the serializer write read before write, after index,
                // member and application.
                this.RaisePropertyChanged("read");
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public bool write {
            get {return this.writeField;}
            set {
                this.writeField = value;
                this.RaisePropertyChanged("write");
            }
        }
        
        /// <remarks/>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class IndexMetadata : object, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Like Member.guid, this guid is unchecked text.
        /// </summary>
        private string guidField;
        
        /// <summary>
        /// The version is opaque text. No parsing or comparison happens here.
        /// </summary>
        private string versionField;

        /// <summary>
        /// This is a nullable DateTime with IsNullable=true. A null value is written as an element
        /// marked xsi:nil rather than dropped, and such an element reads back as null. A set value
        /// is written in XML date-time form.
        /// </summary>
        private System.Nullable<System.DateTime> synchronizedField;
        
        private AccessibilityType accessibilityField;

        /// <summary>
        /// The timeStamp gets the same nil handling as synchronized, so null survives a round trip
        /// as null.
        /// </summary>
        private System.Nullable<System.DateTime> timeStampField;

        /// <summary>
        /// The alias also appears on Index. The two strings are stored separately, and nothing here
        /// keeps them equal.
        /// </summary>
        private string aliasField;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string guid {
            get {return this.guidField;}
            set {
                this.guidField = value;
                this.RaisePropertyChanged("guid");
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string version {
            get {return this.versionField;}
            set {
                this.versionField = value;
                this.RaisePropertyChanged("version");
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public System.Nullable<System.DateTime> synchronized {
            get {return this.synchronizedField;}
            set {
                this.synchronizedField = value;
                this.RaisePropertyChanged("synchronized");
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public AccessibilityType accessibility {
            get {return this.accessibilityField;}
            set {
                this.accessibilityField = value;
                this.RaisePropertyChanged("accessibility");
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public System.Nullable<System.DateTime> timeStamp {
            get {return this.timeStampField;}
            set {
                this.timeStampField = value;
                this.RaisePropertyChanged("timeStamp");
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string alias {
            get {return this.aliasField;}
            set {
                this.aliasField = value;
                this.RaisePropertyChanged("alias");
            }
        }
        
        /// <remarks/>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class StringLock : object, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <remarks/>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            // StringLock declares no properties, so an instance serializes as an element with no
            // content and reads back as a fresh object with no state.
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Index : object, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Elements are written in Order 0 to 13 in the sequence declared below, starting with
        /// indexScope.
        /// </summary>
        private IndexScope indexScopeField;
        
        /// <summary>
        /// This is a plain string whose format is not checked here. It is written as element text
        /// like every other string property.
        /// </summary>
        private string cloudProvidersStorageConnectionField;
        
        /// <summary>
        /// StringLock carries no content, so this element only shows whether a lock object was
        /// present (an empty element) or absent (null on reading).
        /// </summary>
        private StringLock luceneWriterLockField;
        
        private string indexDirectoryField;

        private string locationPathField;
        
        private string nameField;
        
        /// <summary>
        /// numDocs is an int, so it is always written. After reading, it is 0 both when the sender
        /// wrote 0 and when the element was absent, so the two cases cannot be told apart.
        /// </summary>
        private int numDocsField;
        
        private string aliasField;
        
        /// <summary>
        /// The timeStamp and accessibility fields are plain strings here, whereas IndexMetadata
        /// uses the same names with DateTime? and an enum. XmlSerializer does no parsing for these
        /// two, so any text is accepted.
        /// </summary>
        private string timeStampField;
        
        private string accessibilityField;
        
        /// <summary>
        /// Each field name is written as a string child element inside a fieldNames wrapper. Null
        /// and empty arrays behave as described for Member.MemberTags.
        /// </summary>
        private string[] fieldNamesField;
        
        private IndexMetadata metadataField;
        
        /// <summary>
        /// The securityMembers are written as IndexSecurityMember children inside a securityMembers
        /// wrapper. Each entry nests its own member element.
        /// </summary>
        private IndexSecurityMember[] securityMembersField;
        
        /// <summary>
        /// The uri is kept as text and is not checked as a Uri, so relative or malformed values
        /// pass through.
        /// </summary>
        private string uriField;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public IndexScope indexScope {
            get {return this.indexScopeField;}
            set {
                this.indexScopeField = value;
                this.RaisePropertyChanged("indexScope");
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string cloudProvidersStorageConnection {
            get {return this.cloudProvidersStorageConnectionField;}
            set {
                this.cloudProvidersStorageConnectionField = value;
                this.RaisePropertyChanged("cloudProvidersStorageConnection");
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public StringLock luceneWriterLock {
            get {return this.luceneWriterLockField;}
            set {
                this.luceneWriterLockField = value;
                this.RaisePropertyChanged("luceneWriterLock");
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string indexDirectory {
            get {return this.indexDirectoryField;}
            set {
                this.indexDirectoryField = value;
                this.RaisePropertyChanged("indexDirectory");
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string locationPath {
            get {return this.locationPathField;}
            set {
                this.locationPathField = value;
                this.RaisePropertyChanged("locationPath");
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string name {
            get {return this.nameField;}
            set {
                this.nameField = value;
                this.RaisePropertyChanged("name");
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public int numDocs {
            get {return this.numDocsField;}
            set {
                this.numDocsField = value;
                this.RaisePropertyChanged("numDocs");
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string alias {
            get {return this.aliasField;}
            set {
                this.aliasField = value;
                this.RaisePropertyChanged("alias");
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string timeStamp {
            get {return this.timeStampField;}
            set {
                this.timeStampField = value;
                this.RaisePropertyChanged("timeStamp");
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public string accessibility {
            get {return this.accessibilityField;}
            set {
                this.accessibilityField = value;
                this.RaisePropertyChanged("accessibility");
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlArrayAttribute(Order=10)]
        public string[] fieldNames {
            get {return this.fieldNamesField;}
            set {
                // The setter stores the caller's array itself. Later writes into that array show
                // through fieldNames without raising PropertyChanged.
                this.fieldNamesField = value;
                this.RaisePropertyChanged("fieldNames");
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public IndexMetadata metadata {
            get {return this.metadataField;}
            set {
                this.metadataField = value;
                this.RaisePropertyChanged("metadata");
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlArrayAttribute(Order=12)]
        public IndexSecurityMember[] securityMembers {
            get {return this.securityMembersField;}
            set {
                this.securityMembersField = value;
                this.RaisePropertyChanged("securityMembers");
            }
        }

        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public string uri {
            get {return this.uriField;}
            set {
                this.uriField = value;
                this.RaisePropertyChanged("uri");
            }
        }
        
        /// <remarks/>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class IndexInfo : object, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// The indexPath is free text and is not checked as a path.
        /// </summary>
        private string indexPathField;
        
        /// <summary>
        /// The element name follows the property, ListIndexDirectory, with its capital L, not the
        /// field. Renaming the property changes the XML and breaks exchange with the other side.
        /// </summary>
        private Index[] listIndexDirectoryField;
        
        /// <summary>
        /// DocumentsNumber is stored on its own. Nothing here computes it from the numDocs of the
        /// listed Index entries, so the two can differ.
        /// </summary>
        private int documentsNumberField;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string indexPath {
            get {return this.indexPathField;}
            set {
                this.indexPathField = value;
                this.RaisePropertyChanged("indexPath");
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlArrayAttribute(Order=1)]
        public Index[] ListIndexDirectory {
            get {return this.listIndexDirectoryField;}
            set {
                // As with other array setters, only replacing the array notifies. Editing an Index
                // inside it raises that Index's own event, not this one.
                this.listIndexDirectoryField = value;
                this.RaisePropertyChanged("ListIndexDirectory");
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int DocumentsNumber {
            get {return this.documentsNumberField;}
            set {
                this.documentsNumberField = value;
                this.RaisePropertyChanged("DocumentsNumber");
            }
        }
        
        /// <remarks/>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <remarks/>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.9032.0")]
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    public class QueryViewerRows : object, global::System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// The totalHits and sizePage fields are independent ints. Nothing here relates them to
        /// rows.Length, so a reader should not assume rows holds totalHits entries.
        /// </summary>
        private int totalHitsField;
        
        private int sizePageField;
        
        /// <summary>
        /// Each row is an opaque string written as a string child of the rows wrapper. Any
        /// structure inside a row is left to the caller.
        /// </summary>
        private string[] rowsField;
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int totalHits {
            get {return this.totalHitsField;}
            set {
                this.totalHitsField = value;
                this.RaisePropertyChanged("totalHits");
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int sizePage {
            get {return this.sizePageField;}
            set {
                this.sizePageField = value;
                this.RaisePropertyChanged("sizePage");
            }
        }
        
        /// <remarks/>
        [global::System.Xml.Serialization.XmlArrayAttribute(Order=2)]
        public string[] rows {
            get {return this.rowsField;}
            set {
                // Replacing rows notifies listeners, but writing into the existing array does not.
                this.rowsField = value;
                this.RaisePropertyChanged("rows");
            }
        }
        
        /// <remarks/>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                // The sender is this QueryViewerRows instance, so one handler can serve several
                // instances and tell them apart by sender.
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

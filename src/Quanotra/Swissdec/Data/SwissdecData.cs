/*
 * Base class for ELM data objects. Each one wraps a single XElement root together with the
 * ElmVersion that chooses the tag names and namespaces. Subclasses read children through
 * version-aware Element, Element<T> and Elements helpers. They write through SetValue, SetElement,
 * ForceElement and ToggleElement, which place a missing child after the tags listed before it in
 * the subclass's Ordered*Tags. Equality and hashing go through the root element. The nested
 * EmptyData compares by reference and throws from its data properties, and XDocumentConverter
 * lends a parentless root to an XDocument for the length of a using block.
 */
using System.Linq;
using System.Xml.Linq;
using Alririo;
using System;
using System.Collections.Generic;

namespace Quanotra.Swissdec.Data
{
    /// <summary>
    /// Foundation for all Swissdec data containers.
    /// </summary>
    public abstract class SwissdecData : ISwissdecData
    {
        public abstract class EmptyData : ISwissdecData
        {
            public ElmVersion Version => throw new NotImplementedException();
            public decimal DecimalVersion => throw new NotImplementedException();
            public XElement Root => throw new NotImplementedException();
            public SdTag RootSdTag => throw new NotImplementedException();
            public SdcTag RootSdcTag => throw new NotImplementedException();
            public SdstTag RootSdstTag => throw new NotImplementedException();

            public string ToString(IIndent indent)
            {
                return string.Empty;
            }

            /// <summary>
            /// This is object's default hash, which matches the reference-only Equals below.
            /// </summary>
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            public sealed override bool Equals(object obj)
            {
                return ReferenceEquals(this, obj);
            }

            public bool Equals(ISwissdecData other)
            {
                return ReferenceEquals(this, other);
            }
        }

        /// <summary>
        /// The null-conditional makes a null data object convert to a null XElement instead of
        /// throwing.
        /// </summary>
        public static implicit operator XElement(SwissdecData data)
        {
            return data?.root;
        }

        /// <summary>
        /// The version argument only chooses the root element's name. The stored version is then
        /// read back from that new element by the XElement constructor below.
        /// </summary>
        protected SwissdecData(ElmVersion version, SdTag tag)
            : this(new XElement(tag.XName(version)))
        { }

        protected SwissdecData(ElmVersion version, SdcTag tag)
            : this(new XElement(tag.XName(version)))
        { }

        protected SwissdecData(ElmVersion version, SdstTag tag)
            : this(new XElement(tag.XName(version)))
        { }

        /// <summary>
        /// The version is taken from the element itself through the Version() extension.
        /// </summary>
        protected SwissdecData(XElement root)
            : this(root, root.Version())
        { }

        /// <summary>
        /// The root is kept by reference, so every setter below changes the caller's element in
        /// place.
        /// </summary>
        protected SwissdecData(XElement root, ElmVersion version)
        {
            this.root = root;
            this.version = version;
        }

        private readonly XElement root;
        private readonly ElmVersion version;

        public ElmVersion Version => version;
        public decimal DecimalVersion => version.ToDecimal();
        public XElement Root => root;
        /// <summary>
        /// Nullable .Value throws InvalidOperationException when the root name is not a tag of that
        /// kind; the Sdc and Sdst variants behave the same way.
        /// </summary>
        public SdTag RootSdTag => Root.Name.SdTag().Value;
        public SdcTag RootSdcTag => Root.Name.SdcTag().Value;
        public SdstTag RootSdstTag => Root.Name.SdstTag().Value;

        /// <summary>
        /// Local names of every allowed root tag in this version. Within this class it is used only
        /// to build the PropertyNotAvailable message.
        /// </summary>
        protected IEnumerable<string> AllowedRootTagLocalNames => AllowedSdRootTags.Select(t => t.LocalName(Version))
                                                                  .Concat(AllowedSdcRootTags.Select(t => t.LocalName(Version)))
                                                                  .Concat(AllowedSdstRootTags.Select(t => t.LocalName(Version)));
        /// <summary>
        /// Subclasses override the Allowed*RootTags to declare which root tags they accept. They
        /// override Ordered*Tags to give the order of child elements; with the empty defaults,
        /// TagsBefore yields nothing.
        /// </summary>
        protected virtual IEnumerable<SdTag> AllowedSdRootTags => Enumerable.Empty<SdTag>();
        protected virtual IEnumerable<SdcTag> AllowedSdcRootTags => Enumerable.Empty<SdcTag>();
        protected virtual IEnumerable<SdstTag> AllowedSdstRootTags => Enumerable.Empty<SdstTag>();
        protected virtual IEnumerable<SdTag> OrderedSdTags => Enumerable.Empty<SdTag>();
        protected virtual IEnumerable<SdcTag> OrderedSdcTags => Enumerable.Empty<SdcTag>();
        protected virtual IEnumerable<SdstTag> OrderedSdstTags => Enumerable.Empty<SdstTag>();

        /// <summary>
        /// Because of Conditional("DEBUG"), calls to this method are compiled only where DEBUG is
        /// defined at the call site. The base implementation does nothing.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        public virtual void AssertValid()
        { }


        /// <summary>
        /// The XElement copy constructor makes a deep, detached copy, so changing it leaves Root
        /// untouched.
        /// </summary>
        public XElement CloneRoot()
        {
            return new XElement(Root);
        }

        /// <summary>
        /// The same as <see cref="CloneRoot()"/> but changes the name of the
        /// root tag to a different tag of the same type.
        /// </summary>
        /// <param name="toTag">The tag name only.
        /// Will be converted to the correct tag namespace</param>
        public XElement CopyRoot(SdTag toTag)
        {
            // ToXName gives the version-specific name. The clone keeps the root's attributes and
            // children and changes only the root's name.
            return this.CloneRoot(this.ToXName(toTag));
        }

        /// <summary>
        /// The same as <see cref="CloneRoot()"/> but changes the name of the
        /// root tag to a different tag of the same type.
        /// </summary>
        /// <param name="toTag">The tag name only.
        /// Will be converted to the correct tag namespace</param>
        public XElement CopyRoot(SdcTag toTag)
        {
            return this.CloneRoot(this.ToXName(toTag));
        }

        /// <summary>
        /// The same as <see cref="CloneRoot()"/> but changes the name of the
        /// root tag to a different tag of the same type.
        /// </summary>
        /// <param name="toTag">The tag name only.
        /// Will be converted to the correct tag namespace</param>
        public XElement CopyRoot(SdstTag toTag)
        {
            return this.CloneRoot(this.ToXName(toTag));
        }


        /// <summary>
        /// XElement does not override GetHashCode, so this is the root's identity hash, consistent
        /// with Equals below.
        /// </summary>
        public override int GetHashCode() { return Root.GetHashCode(); }

        public override string ToString() { return ToString(Indent.Zero); }

        public string ToString(IIndent indent) { return indent.Join(ToStringAtoms(indent)); }

        /// <summary>
        /// Sealed so subclasses change equality only through Equals(ISwissdecData). An object that
        /// is not ISwissdecData becomes null and compares unequal.
        /// </summary>
        public sealed override bool Equals(object obj) { return Equals(obj as ISwissdecData); }

        /// <summary>
        /// XElement keeps reference equality, so two wrappers are equal exactly when they share one
        /// root element object, even if they are different subclasses.
        /// </summary>
        public virtual bool Equals(ISwissdecData other) { return other != null && Object.Equals(Root, other.Root); }


        /// <summary>
        /// Override point for ToString(IIndent). The default renders the root element.
        /// </summary>
        protected virtual IEnumerable<string> ToStringAtoms(IIndent indent)
        {
            return Root.ToStringAtoms(indent);
        }

        protected XName ToXName(SdTag tag) { return tag.XName(Version); }
        protected XName ToXName(SdcTag tag) { return tag.XName(Version); }
        protected XName ToXName(SdstTag tag) { return tag.XName(Version); }
        protected XName ToXName(SdAttribute tag) { return tag.XName(Version); }

        /// <summary>
        /// For a tag not defined in this version, the method returns null without looking at the
        /// tree. Otherwise Root.Element gives only the first matching child.
        /// </summary>
        protected XElement Element(SdTag tag) { return tag.HasVersion(Version) ? Root.Element(ToXName(tag)) : null; }

        protected XElement Element(SdcTag tag) { return tag.HasVersion(Version)
        ? Root.Element(ToXName(tag))
        : null; }

        protected XElement Element(SdstTag tag) { return tag.HasVersion(Version)
        ? Root.Element(ToXName(tag))
        : null; }

        /// <summary>
        /// The element's value as T (string, bool, decimal, DateTime, DateTimeOffset), read as
        /// XElement's explicit conversions read it; default(T) when the element is absent.
        /// </summary>
        protected T Element<T>(SdTag tag) { return ValueOf<T>(Element(tag)); }

        protected T Element<T>(SdcTag tag) { return ValueOf<T>(Element(tag)); }

        protected T Element<T>(SdstTag tag) { return ValueOf<T>(Element(tag)); }

        /// <summary>
        /// An absent element gives default(T): null, false, 0m or DateTime.MinValue. For example, a
        /// missing decimal element reads as 0, the same as an element holding 0. The detour through
        /// object is needed to cast between the concrete type and T. Nullable types such as
        /// decimal? are not in the list and throw NotSupportedException. Content that cannot be
        /// parsed throws from XElement's explicit conversion.
        /// </summary>
        private static T ValueOf<T>(XElement element)
        {
            if (element == null) return default(T);
            var type = typeof(T);
            if (type == typeof(string)) return (T)(object)(string)element;
            if (type == typeof(bool)) return (T)(object)(bool)element;
            if (type == typeof(decimal)) return (T)(object)(decimal)element;
            if (type == typeof(DateTime)) return (T)(object)(DateTime)element;
            if (type == typeof(DateTimeOffset)) return (T)(object)(DateTimeOffset)element;
            throw new NotSupportedException("Element value of type " + type.Name);
        }

        /// <summary>
        /// Unlike Element, this does no HasVersion check. It returns null when the attribute is
        /// absent.
        /// </summary>
        protected XAttribute Attribute(SdAttribute tag) { return Root.Attribute(ToXName(tag)); }

        /// <summary>
        /// No HasVersion check either. The result holds every child with that name, in document
        /// order, and is evaluated lazily.
        /// </summary>
        protected IEnumerable<XElement> Elements(SdTag tag) { return Root.Elements(ToXName(tag)); }

        protected IEnumerable<XElement> Elements(SdcTag tag) { return Root.Elements(ToXName(tag)); }

        protected IEnumerable<XElement> Elements(SdstTag tag) { return Root.Elements(ToXName(tag)); }

        /// <summary>
        /// A null value, or a tag not in this version, makes the call a silent no-op, so SetValue
        /// never clears an element. A missing element is created and placed after the siblings from
        /// TagsBefore. XElement.SetValue then replaces its content with the value's XML text form.
        /// </summary>
        protected void SetValue(SdTag tag, object value)
        {
            if (value != null && tag.HasVersion(this.version))
            {
                var element = this.Element(tag);
                if (element == null)
                {
                    element = new XElement(this.ToXName(tag));
                    this.Root.AddAfter(element, this.TagsBefore(tag).Select(t => this.ToXName(t)).ToArray());
                }

                element.SetValue(value);
            }
        }

        protected void SetValue(SdcTag tag, object value)
        {
            if (value != null && tag.HasVersion(this.version))
            {
                var element = this.Element(tag);
                if (element == null)
                {
                    element = new XElement(this.ToXName(tag));
                    this.Root.AddAfter(element, this.TagsBefore(tag).Select(t => this.ToXName(t)).ToArray());
                }

                element.SetValue(value);
            }
        }

        protected void SetValue(SdstTag tag, object value)
        {
            if (value != null && tag.HasVersion(this.version))
            {
                var element = this.Element(tag);
                if (element == null)
                {
                    element = new XElement(this.ToXName(tag));
                    this.Root.AddAfter(element, this.TagsBefore(tag).Select(t => this.ToXName(t)).ToArray());
                }

                element.SetValue(value);
            }
        }

        /// <summary>
        /// Applies the same null and version guard as SetValue, then defers to ForceElement.
        /// </summary>
        protected void SetElement(SdTag tag, XElement element)
        {
            if (element != null && tag.HasVersion(Version))
            {
                ForceElement(tag, element);
            }
        }

        protected void SetElement(SdcTag tag, XElement element)
        {
            if (element != null && tag.HasVersion(this.version))
            {
                this.ForceElement(tag, element);
            }
        }

        protected void SetElement(SdstTag tag, XElement element)
        {
            if (element != null && tag.HasVersion(this.version))
            {
                this.ForceElement(tag, element);
            }
        }

        /// <summary>
        /// The null guard skips SetAttributeValue, so this method never removes an attribute.
        /// </summary>
        protected void SetAttribute(SdAttribute tag, object value) { if (value != null) Root.SetAttributeValue(ToXName(tag), value); }

        /// <summary>
        /// No version check here. If the same instance is already the current child, nothing
        /// changes. Otherwise the new element either replaces the first existing match or is
        /// inserted after the ordered siblings. Because Element returns null for a tag outside this
        /// version, such a tag is always inserted.
        /// </summary>
        protected void ForceElement(SdTag tag, XElement element)
        {
            var old = Element(tag);
            if (old != element)
            {
                if (old == null)
                {
                    Root.AddAfter(element, TagsBefore(tag).Select(t => ToXName(t)).ToArray());
                }
                else
                {
                    old.ReplaceWith(element);
                }
            }
        }

        protected void ForceElement(SdcTag tag, XElement element)
        {
            var old = this.Element(tag);
            if (old != element)
            {
                if (old == null)
                {
                    this.Root.AddAfter(element, this.TagsBefore(tag).Select(t => this.ToXName(t)).ToArray());
                }
                else
                {
                    old.ReplaceWith(element);
                }
            }
        }

        protected void ForceElement(SdstTag tag, XElement element)
        {
            var old = this.Element(tag);
            if (old != element)
            {
                if (old == null)
                {
                    this.Root.AddAfter(element, this.TagsBefore(tag).Select(t => this.ToXName(t)).ToArray());
                }
                else
                {
                    old.ReplaceWith(element);
                }
            }
        }

        /// <summary>
        /// Null leaves the tree untouched. True adds an empty element only when none exists. False
        /// removes only the first match, so any further duplicates stay.
        /// </summary>
        protected void ToggleElement(SdTag tag, bool? on)
        {
            if (on != null)
            {
                XElement e = Element(tag);
                if (on.Value)
                {
                    if (e == null)
                    {
                        Root.AddAfter(new XElement(ToXName(tag)), TagsBefore(tag).Select(t => ToXName(t)).ToArray());
                    }
                }
                else if (e != null)
                {
                    e.Remove();
                }
            }
        }

        protected void ToggleElement(SdcTag tag, bool? on)
        {
            if (on != null)
            {
                var e = Element(tag);
                if (on.Value)
                {
                    if (e == null)
                    {
                        this.Root.AddAfter(
                            new XElement(this.ToXName(tag)),
                            this.TagsBefore(tag).Select(t => this.ToXName(t)).ToArray());
                    }
                }
                else if (e != null)
                {
                    e.Remove();
                }
            }
        }

        protected void ToggleElement(SdstTag tag, bool? on)
        {
            if (on != null)
            {
                var e = Element(tag);
                if (on.Value)
                {
                    if (e == null)
                    {
                        this.Root.AddAfter(
                            new XElement(this.ToXName(tag)),
                            this.TagsBefore(tag).Select(t => this.ToXName(t)).ToArray());
                    }
                }
                else if (e != null)
                {
                    e.Remove();
                }
            }
        }

        /// <summary>
        /// The private helper these forward to throws the InvalidOperationException itself. A call
        /// like throw PropertyNotAvailableException(tag) therefore throws from inside the helper.
        /// </summary>
        protected Exception PropertyNotAvailableException(SdTag tag)
        {
            return PropertyNotAvailableException(tag.ToString());
        }

        protected Exception PropertyNotAvailableException(SdcTag tag)
        {
            return PropertyNotAvailableException(tag.ToString());
        }

        protected Exception PropertyNotAvailableException(SdstTag tag)
        {
            return PropertyNotAvailableException(tag.ToString());
        }

        /// <summary>
        /// Like the helpers above, this throws from inside the private helper. The exception is a
        /// plain Exception naming the tag.
        /// </summary>
        protected Exception PropertyException(SdTag tag)
        {
            return PropertyException(tag.ToString());
        }

        protected Exception PropertyException(SdcTag tag)
        {
            return PropertyException(tag.ToString());
        }

        protected Exception PropertyException(SdstTag tag)
        {
            return PropertyException(tag.ToString());
        }

        [System.Diagnostics.Conditional("DEBUG")]
        protected void AssertValid(SwissdecData value)
        { }

        [System.Diagnostics.Conditional("DEBUG")]
        protected void AssertValid<T>(IEnumerable<T> value) where T : ISwissdecData
        {
            // In DEBUG builds this enumerates the sequence once, running any deferred query.
            // OfType throws ArgumentNullException when value is null.
            foreach (var item in value.OfType<SwissdecData>())
            {
            }
        }

        [System.Diagnostics.Conditional("DEBUG")]
        protected void AssertValid(string value)
        { }

        [System.Diagnostics.Conditional("DEBUG")]
        protected void AssertValid(IEnumerable<string> value)
        { }

        [System.Diagnostics.Conditional("DEBUG")]
        protected void AssertNotEmpty(string value)
        { }

        [System.Diagnostics.Conditional("DEBUG")]
        protected void AssertNoEmptyStrings(IEnumerable<string> value)
        {
            foreach (var item in value)
            {
            }
        }

        [System.Diagnostics.Conditional("DEBUG")]
        protected void AssertValid(bool value)
        { }

        [System.Diagnostics.Conditional("DEBUG")]
        protected void AssertValid(bool? value)
        { }

        [System.Diagnostics.Conditional("DEBUG")]
        protected void AssertValid(decimal? value)
        { }

        [System.Diagnostics.Conditional("DEBUG")]
        protected void AssertValid(DateTime? value)
        { }

        [System.Diagnostics.Conditional("DEBUG")]
        protected void AssertValid(DateTimeOffset? value)
        { }

        [System.Diagnostics.Conditional("DEBUG")]
        protected void AssertValid(Enum value)
        { }

        /// <summary>
        /// A missing element gives the shared Notifications.Empty. A present one is wrapped
        /// together with this object's version; the Sdc overload uses SdcNotifications instead.
        /// </summary>
        protected INotifications GetNotifications(SdTag tag)
        {
            var e = Element(tag);
            return e == null
                ? Notifications.Empty
                : new SdNotifications(e, this.Version);
        }

        protected INotifications GetNotifications(SdcTag tag)
        {
            var e = Element(tag);
            return e == null
                ? Notifications.Empty
                : new SdcNotifications(e, Version);
        }

        /// <summary>
        /// Gives the ordered tags that come before the given tag. With the order A, B, C,
        /// TagsBefore(B) yields A. A tag missing from the list yields all of A, B and C, because
        /// TakeWhile never stops. Callers materialize the result with ToArray.
        /// </summary>
        private IEnumerable<SdTag> TagsBefore(SdTag tag)
        {
            return OrderedSdTags.TakeWhile(t => t != tag);
        }

        private IEnumerable<SdcTag> TagsBefore(SdcTag tag)
        {
            return OrderedSdcTags.TakeWhile(t => t != tag);
        }
        private IEnumerable<SdstTag> TagsBefore(SdstTag tag)
        {
            return OrderedSdstTags.TakeWhile(t => t != tag);
        }
        /// <summary>
        /// The message lists the allowed root local names and the version.
        /// </summary>
        private Exception PropertyNotAvailableException(string propertyName)
        {
            throw new InvalidOperationException($"'{propertyName}' tag not supported in '{string.Join(", ", AllowedRootTagLocalNames)}' under Swissdec {Version}");
        }

        private Exception PropertyException(string propertyName)
        {
            throw new Exception($"Error reading '{propertyName}'");
        }

        /// <summary>
        /// Makes a deep copy and then renames only the root. The children keep their names.
        /// </summary>
        private XElement CloneRoot(XName cloneName)
        {
            return new XElement(this.Root) { Name = cloneName };
        }

        /// <summary>
        /// Checks the root name as an Sd, then an Sdc, then an Sdst tag, and returns at the first
        /// kind found in its allowed list. Otherwise it throws ArgumentException.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private void ValidateRootTag()
        {
            var tag = Root.Name.SdTag();
            if (tag != null && AllowedSdRootTags.Contains(tag.Value))
            {
                return;
            }

            var tag2 = Root.Name.SdcTag();
            if (tag2 != null && AllowedSdcRootTags.Contains(tag2.Value))
            {
                return;
            }
            var tag3 = Root.Name.SdstTag();
            if (tag3 != null && AllowedSdstRootTags.Contains(tag3.Value))
            {
                return;
            }

            throw new ArgumentException($"Invalid root tag : expected {string.Join(", ", AllowedSdRootTags.Select(t => t.ToString()))}, actual {Root.Name.LocalName}");
        }

        /// <summary>
        /// Indent.None maps to DisableFormatting; any other indent gives the default, formatted
        /// output.
        /// </summary>
        private System.Xml.Linq.SaveOptions GetSaveOptions(IIndent indent)
        {
            return indent == Indent.None
                ? System.Xml.Linq.SaveOptions.DisableFormatting
                : System.Xml.Linq.SaveOptions.None;
        }
        /// <summary>
        /// This class allows to use XDocument when only XElement is required.
        /// It requires the root tag to have no parent (W3C XML DOC constraint).
        /// This solution is prefered over setting the tag's parent, which would
        /// introduce some memory (but no security) leak.
        /// As the class inherits IDisposable, this leak is prevented only if
        /// the code is using "using {}" construct
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1063:ImplementIDisposableCorrectly", Justification = "No managed state to delete -> Is a simple unwrapper.")]
        public class XDocumentConverter : IDisposable
        {
            /// <summary>
            /// The data object whose root is lent to the document.
            /// </summary>
            private readonly SwissdecData data;
            private readonly XDocument document;

            /// <summary>
            /// A null source throws NullReferenceException here.
            /// </summary>
            public static implicit operator XDocument(XDocumentConverter source)
            { return source.document; }

            public XDocumentConverter(SwissdecData data)
            {
                this.data = data;
                var element = data.Root;
                // XDocument copies an element that already has a parent. This check keeps the
                // document's root the very same object as data.Root.
                if (element.Parent != null || element.Document != null)
                {
                    throw new InvalidOperationException("Cannot convert non root element to XDocument");
                }

                this.document = new XDocument(element);
            }

            public XDocument Document
            {
                get
                {
                    return this.document;
                }
            }

            public void Dispose()
            {
                // Detaches the root again so data.Root has no document. Without this, the next
                // converter for the same data fails the parent check and throws.
                document.Root?.Remove();
            }
        }
    }
}

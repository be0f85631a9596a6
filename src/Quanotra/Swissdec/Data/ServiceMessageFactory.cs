/*
 * Turns Swissdec service XML from a URI, a reader or a string into a typed message, either
 * synchronously or as an Rx observable. Every loader funnels into Create, which calls TryCreate
 * with schema validation on and turns a null result into MessageTamperedException. The synchronous
 * loaders also wrap any XmlException in that exception, keeping the original as the inner
 * exception. The observable variants pass exceptions from loading and Create through as OnError
 * without wrapping them.
 */
using Alririo.Functional;
using System;
using System.IO;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Quanotra.Swissdec.Data
{
    public static class ServiceMessageFactory
    {
        public static TMessage Load<TMessage>(string uri, bool noMemoize = false) where TMessage : Message
        {
            // The loader wraps an XmlException from loading or building the message in
            // MessageTamperedException and names the URI in the message.
            Func<string, TMessage> load = _uri =>
            {
                try
                {
                    return Create<TMessage>(XDocument.Load(_uri));
                }
                catch (XmlException ex)
                {
                    throw new MessageTamperedException(string.Format("XML document tampered: {0}", uri), ex);
                }
            };

            // With noMemoize the loader is called directly; otherwise the call goes through the
            // loader's Memoize wrapper.
            return noMemoize ? load(uri) : load.Memoize()(uri);
        }

        public static TMessage Load<TMessage>(TextReader reader) where TMessage : Message
        {
            try
            {
                return Create<TMessage>(XDocument.Load(reader));
            }
            catch (XmlException ex)
            {
                // After the failure, the message shows the line read from the reader's current
                // position, followed by an ellipsis, and not the start of the document.
                throw new MessageTamperedException(string.Format("XML document tampered: {0}...", reader.ReadLine()), ex);
            }
        }

        public static TMessage Parse<TMessage>(string text) where TMessage : Message
        {
            try
            {
                return Create<TMessage>(XDocument.Parse(text));
            }
            catch (XmlException ex)
            {
                // The whole input text is embedded in the exception message.
                throw new MessageTamperedException(string.Format("XML document tampered: {0}", text), ex);
            }
        }

        public static TMessage Create<TMessage>(XDocument document) where TMessage : Message
        {
            // Schema validation runs here because TryCreate defaults validateSchema to true.
            var message = TryCreate<TMessage>(document);
            if (message == null)
            {
                throw new MessageTamperedException(string.Format("XML document tampered: invalid document root tag"));
            }

            return message;
        }

        /// <summary>
        /// Returns null when the root name yields no tag or neither ServiceRequest nor
        /// ServiceResponse produces a TMessage. A result of the wrong type becomes null through the
        /// as cast, so the response factory is then tried.
        /// </summary>
        public static TMessage TryCreate<TMessage>(XDocument document, bool validateSchema = true) where TMessage : Message
        {
            var tag = SdTagExtensions.SdstTag(document.Root.Name);
            if (tag != null)
            {
                var message = ServiceRequest.TryCreate(document, tag.Value) as TMessage ??
                    ServiceResponse.TryCreate(document, tag.Value) as TMessage;

                // Validation is skipped for a null result, so unknown documents give null rather
                // than a validation call. Passing false returns an unvalidated message.
                if (validateSchema && message != null)
                {
                    message.Validate();
                }

                return message;
            }

            return null;
        }

        // async support:

        public static IObservable<TMessage> LoadObservable<TMessage>(string uri) where TMessage : Message
        {
            return CreateObservable<TMessage>(() => XDocument.Load(uri));
        }

        public static IObservable<TMessage> LoadObservable<TMessage>(TextReader reader) where TMessage : Message
        {
            // The reader is read on the scheduler's thread, so the caller should leave it alone
            // until the sequence ends.
            return CreateObservable<TMessage>(() => XDocument.Load(reader));
        }

        public static IObservable<TMessage> ParseObservable<TMessage>(string text) where TMessage : Message
        {
            return CreateObservable<TMessage>(() => XDocument.Parse(text));
        }

        public static IObservable<TMessage> LoadObservable<TMessage>(string uri, IScheduler scheduler) where TMessage : Message
        {
            return CreateObservable<TMessage>(() => XDocument.Load(uri), scheduler);
        }

        public static IObservable<TMessage> LoadObservable<TMessage>(TextReader reader, IScheduler scheduler) where TMessage : Message
        {
            return CreateObservable<TMessage>(() => XDocument.Load(reader), scheduler);
        }

        public static IObservable<TMessage> ParseObservable<TMessage>(string text, IScheduler scheduler) where TMessage : Message
        {
            return CreateObservable<TMessage>(() => XDocument.Parse(text), scheduler);
        }

        /// <summary>
        /// Observable.Start begins loading and creating the message as soon as this is called, not
        /// on subscription, and gives every subscriber the one message or the error.
        /// </summary>
        private static IObservable<TMessage> CreateObservable<TMessage>(Func<XDocument> provideDocument) where TMessage : Message
        {
            return Observable.Start(() =>
            {
                return Create<TMessage>(provideDocument());
            });
        }

        /// <summary>
        /// Works the same as the overload above, but the work runs on the given scheduler instead
        /// of the default one.
        /// </summary>
        private static IObservable<TMessage> CreateObservable<TMessage>(Func<XDocument> provideDocument, IScheduler scheduler) where TMessage : Message
        {
            return Observable.Start(() =>
            {
                return Create<TMessage>(provideDocument());
            }, scheduler);
        }
    }
}

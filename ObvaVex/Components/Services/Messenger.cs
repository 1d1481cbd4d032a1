/*
 * In-process message bus. Recipients register a handler per message type; Send delivers a message
 * to every handler of its type (or of a base type). A recipient stays registered until it calls
 * Unregister.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObvaVex.Components.Services
{
    public class Messenger
    {
        #region Fields / Attributes

        private static readonly Messenger instance = new Messenger();
        private readonly List<Registration> registrations = new List<Registration>();

        #endregion

        #region Getter / Setters

        /// <summary>
        /// Gets the application's messenger
        /// </summary>
        public static Messenger Instance
        {
            get { return instance; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Registers a handler of the recipient for a message type
        /// </summary>
        public void Register<TMessage>(object recipient, Action<TMessage> handler)
        {
            lock (registrations)
                registrations.Add(new Registration(recipient, typeof(TMessage), message => handler((TMessage)message)));
        }
        /// <summary>
        /// Removes every handler of the recipient
        /// </summary>
        public void Unregister(object recipient)
        {
            lock (registrations)
                registrations.RemoveAll(item => item.Recipient == recipient);
        }
        /// <summary>
        /// Delivers the message to the registered handlers
        /// </summary>
        public void Send<TMessage>(TMessage message)
        {
            Registration[] targets;
            lock (registrations)
                targets = registrations.Where(item => item.MessageType.IsInstanceOfType(message)).ToArray();
            foreach (var target in targets)
                target.Handler(message);
        }

        #endregion

        #region Registration

        private class Registration
        {
            public object Recipient { get; }
            public Type MessageType { get; }
            public Action<object> Handler { get; }

            public Registration(object recipient, Type messageType, Action<object> handler)
            {
                Recipient = recipient;
                MessageType = messageType;
                Handler = handler;
            }
        }

        #endregion
    }
}

/*
 * Exercises the Facade singleton's command and mediator registration. A command factory registered
 * under a notification name runs once per matching notification, until it is removed. A mediator
 * hears the notification it lists only while it is registered.
 */
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;
using Xunit;

namespace GKClient.Tests
{
    /// <summary>
    /// The Facade as StartUpMediator uses it: a command registered by name, a mediator's interests.
    /// </summary>
    public class FacadeTests
    {
        private class CountingCommand : SimpleCommand
        {
            /// <summary>
            /// Static, so the count spans every instance the factory creates. The exact count of 2
            /// holds only if nothing else sends this name.
            /// </summary>
            public static int Runs;
            public override void Execute(INotification notification) { Runs++; }
        }

        private class ListeningMediator : Mediator
        {
            public readonly List<string> Heard = new List<string>();
            public ListeningMediator() : base("FacadeTestsMediator", null) { }
            public override IDictionary<string, Action<INotification>> ListNotificationInterests()
            {
                return new Dictionary<string, Action<INotification>> { { "facadeTestsNoti", n => Heard.Add(n.Name) } };
            }
        }

        [Fact]
        public void CommandRunsPerNotificationAndMediatorHearsUntilRemoved()
        {
            IFacade facade = Facade.Instance;
            facade.RegisterCommand("facadeTestsCommand", () => new CountingCommand());
            facade.SendNotification(new Notification("facadeTestsCommand"));
            facade.SendNotification(new Notification("facadeTestsCommand"));
            Assert.Equal(2, CountingCommand.Runs);
            facade.RemoveCommand("facadeTestsCommand");
            facade.SendNotification(new Notification("facadeTestsCommand"));
            // After RemoveCommand, the third notification runs no command, so the count stays at
            // 2.
            Assert.Equal(2, CountingCommand.Runs);

            var mediator = new ListeningMediator();
            facade.RegisterMediator(mediator);
            Assert.True(facade.HasMediator(mediator.MediatorName));
            facade.SendNotification(new Notification("facadeTestsNoti"));
            facade.RemoveMediator(mediator.MediatorName);
            facade.SendNotification(new Notification("facadeTestsNoti"));
            // Heard has a single entry, because the send after RemoveMediator is not delivered.
            Assert.Equal(new[] { "facadeTestsNoti" }, mediator.Heard);
        }
    }
}

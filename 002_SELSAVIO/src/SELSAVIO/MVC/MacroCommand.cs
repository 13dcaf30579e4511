/*
 * Runs a queue of command factories in order, creating each command fresh and executing it with
 * the same notification. Subclasses fill the queue by overriding InitializeMacroCommand and
 * calling AddSubCommand.
 */
using System;
using System.Collections.Generic;

namespace SELSAVIO.MVC
{
    public class MacroCommand : Notifier, ICommand
    {
        public IList<Func<ICommand>> subcommands;

        public MacroCommand()
        {
            subcommands = new List<Func<ICommand>> ();
            // This virtual call runs from the base constructor, so the override executes before
            // any subclass constructor body.
            InitializeMacroCommand();
        }

        public virtual void Execute(INotification notification)
        {
            // Each factory is removed after it runs, so a second Execute does nothing.
            while (subcommands.Count > 0)
            {
                Func<ICommand> commandFunc = subcommands[0];
                ICommand commandInstance = commandFunc();
                commandInstance.Execute (notification);
                subcommands.RemoveAt (0);
            }
        }

        protected virtual void InitializeMacroCommand()
        {
        }

        protected void AddSubCommand(Func<ICommand> commandFunc)
        {
            subcommands.Add (commandFunc);
        }
    }
}

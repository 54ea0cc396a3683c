using System;
using CommonCommand;
using Xunit;

namespace Tests
{
    public class CommonCommandTests
    {
        [Fact]
        public void CommandRunsItsActionAndReportsItsValidation()
        {
            int runs = 0;
            bool allowed = false;
            // The validation delegate is read at each CanExecute call, so changing allowed changes
            // the answer.
            var plain = new DCommand(() => runs++, "plain", () => allowed);
            Assert.False(plain.CanExecute(null));
            allowed = true;
            Assert.True(plain.CanExecute(null));
            plain.Execute("ignored");
            Assert.Equal(1, runs);

            object received = null;
            var withArg = new DCommand((Action<object>)(p => received = p));
            // Without a validation, CanExecute is always true.
            Assert.True(withArg.CanExecute(null));
            withArg.Execute(42);
            Assert.Equal(42, received);
        }
    }
}

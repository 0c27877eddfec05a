/*
 * Tests the service locator's registration and resolution rules, the window manager's window stack
 * and its closing prompt, and ownership of a named mutex. The window manager tests build their
 * windows on the locator that resolved the manager, so the windows and the manager meet through
 * it.
 */
using DalviVia.CE.Threading;
using DalviVia.CE.Windows;
using DalviVia.CE.Windows.IoC;
using Xunit;

namespace Tests
{
    public interface IService { }
    public class ServiceA : IService { }
    public class ServiceB : IService { }
    public static class ServiceFactory
    {
        public static IService Create() { return new ServiceB(); }
    }

    public class ServiceLocatorTests
    {
        [Fact]
        public void FirstRegistrationWinsAndResolvesOneInstance()
        {
            var locator = new ServiceLocator();
            // String does not implement IService, so this registration is dropped and IService
            // stays unregistered, as the next assert checks.
            locator.Register<IService>(typeof(string));
            Assert.False(locator.IsRegistered(typeof(IService)));
            // The first valid registration wins: ServiceB and the factory method after it are
            // ignored, so Resolve gives a ServiceA.
            locator.Register<IService>(typeof(ServiceA));
            locator.Register<IService>(typeof(ServiceB));
            locator.RegisterFactoryMethod<IService>(typeof(ServiceFactory), "Create");

            Assert.IsType<ServiceA>(locator.Resolve<IService>());
            // Resolve hands back the same instance on each call rather than creating a new one.
            Assert.Same(locator.Resolve<IService>(), locator.Resolve<IService>());
            // A type that was never registered resolves to null instead of throwing.
            Assert.Null(locator.Resolve<ServiceLocatorTests>());
        }

        [Fact]
        public void FactoryMethodResolvesOnce()
        {
            var locator = new ServiceLocator();
            locator.RegisterFactoryMethod<IService>(typeof(ServiceFactory), "Create");
            Assert.IsType<ServiceB>(locator.Resolve<IService>());
            Assert.Same(locator.Resolve<IService>(), locator.Resolve<IService>());
        }
    }

    [Collection("Display")]
    public class WindowManagerTests
    {
        /// <summary>
        /// The manager is resolved through the same locator the windows are given, which is how
        /// they reach it.
        /// </summary>
        private static (ServiceLocator, WindowManager) Create()
        {
            var locator = new ServiceLocator();
            locator.Register<IWindowManager>(typeof(WindowManager));
            return (locator, (WindowManager)locator.Resolve<IWindowManager>());
        }

        [Fact]
        public void WindowCloseShowsNextAndDisposes()
        {
            var (locator, manager) = Create();
            var first = new Window(locator, null);
            var second = new Window(locator, first);
            first.Show();
            second.Show();
            Assert.Same(second, manager.CurrentWindow);
            // Two windows are shown, yet the display holds a single control: only the current
            // window sits on it.
            Assert.Single(manager.Display.Controls);

            // Closing the top window brings back the window it was created over and disposes the
            // closed one.
            second.Close();
            Assert.Same(first, manager.CurrentWindow);
            Assert.True(second.IsDisposed);
        }

        [Fact]
        public void ClosingTheDisplayAsksOnce()
        {
            var (locator, manager) = Create();
            int asked = 0;
            // The handler cancels, so the display must stay visible, and a single Close must raise
            // ApplicationClosing exactly once.
            manager.ApplicationClosing += (s, e) => { asked++; e.Cancel = true; };
            manager.Display.Show();
            manager.Display.Close();
            Assert.Equal(1, asked);
            Assert.True(manager.Display.Visible);
            // Close was cancelled, so the display is disposed here to release it.
            manager.Display.Dispose();
        }
    }

    public class NamedMutexTests
    {
        [Fact]
        public void SecondOwnerIsRefusedUntilReleased()
        {
            // A unique name keeps other runs and other tests from already holding this mutex.
            var name = "tests-" + System.Guid.NewGuid();
            bool createdNew;
            using (new NamedMutex(true, name, out createdNew))
            {
                Assert.True(createdNew);
                bool second;
                // A second request for a held name reports createdNew as false.
                using (new NamedMutex(true, name, out second))
                {
                    Assert.False(second);
                }
            }
            // Once both handles are disposed, the name is free and the next owner creates it anew.
            using (new NamedMutex(true, name, out createdNew))
            {
                Assert.True(createdNew);
            }
        }
    }
}

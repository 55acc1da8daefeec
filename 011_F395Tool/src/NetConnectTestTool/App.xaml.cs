/*
 * This is the WPF application class, and its constructor adds no setup.
 */
using System.Windows;

namespace NetConnectTestTool {
    public partial class App : Application {
        public App() {
        }
    }
}

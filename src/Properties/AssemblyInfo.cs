using System.Runtime.CompilerServices;

// The tests reach the program's internal classes (the kernel, the menu, the views).
[assembly: InternalsVisibleTo("FenroLia.Tests")]

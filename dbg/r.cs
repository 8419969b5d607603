using System; using System.Linq; using System.Reflection;
class R { static void Main(string[] a) {
  var asm = Assembly.LoadFrom("CymeTro.Tests.dll");
  foreach (var t in asm.GetTypes()) foreach (var m in t.GetMethods().Where(x => x.GetCustomAttributes().Any(c => c.GetType().Name == "FactAttribute"))) {
    if (a.Length > 0 && !m.Name.Contains(a[0])) continue;
    Console.WriteLine("running " + m.Name); var sw = System.Diagnostics.Stopwatch.StartNew();
    try { m.Invoke(Activator.CreateInstance(t), null); Console.WriteLine("PASS " + sw.ElapsedMilliseconds); } catch (Exception e) { Console.WriteLine("FAIL " + e.InnerException); }
  }
  Environment.Exit(0);
}}

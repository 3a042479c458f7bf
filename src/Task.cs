// Task: a parameterless method handed to SelbevelUtils.Invoke/CancelInvoke, which call it by name.
// It is declared inside SelbevelUtils (reached as SelbevelUtils.Task) and is the same type here,
// under its plain name, for every file.
global using Task = SelbevelUtils.Task;

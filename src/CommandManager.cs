/*
 * Keeps a single table that maps string keys to Command objects and passes each Excute call on to
 * the command registered under that key. Callers register with Add, then run a command through one
 * of the Excute overloads, which hand their arguments straight to the matching Command method.
 * Every lookup goes through Check first, so an unknown or rejected key never reaches the
 * dictionary indexer and a fallback value is returned instead. Remove, GetInstance and Clean work
 * on the same table.
 */
using System;
using System.Collections.Generic;

public sealed class CommandManager : Singleton<CommandManager> {
	//====================================
	//    変数
	//====================================
	private Dictionary<string, Command> commandTable;

	//====================================
	//    関数
	//====================================
    private CommandManager() {
        commandTable = new Dictionary<string,  Command>();
    }

    /// <summary>
    /// Runs Clean when the object is finalized, then drops the table reference.
    /// </summary>
    ~CommandManager() {
        Clean();
        commandTable = null;
    }

    /// <summary>
    /// コマンドの登録.
    /// </summary>
    /// <param name="key">コマンド名.</param>
    /// <param name="cmd">登録するコマンド.</param>
    public void Add(string key, Command cmd) {
        // Keys rejected by UtilManager.StringNullCheck and null commands are ignored without
        // notice; a key already present is overwritten, so the last Add for a key wins.
        if (UtilManager.StringNullCheck(key) == false && cmd != null) {
            // 既に登録してあるか
            if (commandTable.ContainsKey(key)) {
                commandTable[key] = cmd;
            } else {
                commandTable.Add(key, cmd);
            }
        }
    }

    /// <summary>
    /// 引数なしコマンドの実行(オブジェダクトの取り出し).
    /// </summary>
    /// <param name="key">登録済みのキーの名前.</param>
    /// <returns>Commandで発生したイベントの型.</returns>
    public bool Excute(string key) {
        // 登録か
        if (Check(key)) {
            // Only reached after Check has confirmed the key, so the indexer cannot throw
            // KeyNotFoundException here.
            return commandTable[key].Excute();
        }

        // For an unknown key the command is not run and false is returned.
        return false;
    }

    /// <summary>
    /// 引数ありコマンドの実行(オブジェダクトの取り出し).
    /// </summary>
    /// <param name="key">登録済みのキーの名前.</param>
    /// <param name="arg">実行する引数.</param>
    /// <returns>Commandで発生したイベントの型.</returns>
    public bool Excute(string key, object arg) {
        // A call with a single argument binds here rather than to the params overload, unless that
        // argument is itself an object[]; in that case the params overload receives it as the
        // whole argument array.
        if (Check(key)) {
            return commandTable[key].Excute(arg);
        }

        return true;
    }

    /// <summary>
    /// 引数なしコマンドの実行(ジェネリック).
    /// </summary>
    /// <param name="key">登録済みのキーの名前.</param>
    /// <returns>Commandで発生したイベントの型.</returns>
    public object Excute<T>(string key) {
        if (Check(key)) {
            return commandTable[key].Excute<T>();
        }

        // With no command for the key, default(T) is returned boxed as object, so a value-type T
        // gives its zero value and a reference type gives null.
        return default(T);
    }

    /// <summary>
    /// 引数ありコマンドの実行(オブジェダクトの取り出し).
    /// </summary>
    /// <param name="key">登録済みのキーの名前.</param>
    /// <param name="action">実行する引数.</param>
    /// <returns>Commandで発生したイベントの型.</returns>
    public bool Excute(string key, Action action) {
        if (Check(key)) {
            return commandTable[key].Excute(action);
        }

        return true;
    }
    public bool Excute<T1>(string key, Action<T1> action) {
		if (Check(key)) {
			return commandTable[key].Excute<T1>(action);
		}
		
		return true;
	}
    public bool Excute<T1, T2>(string key, Action<T1, T2> action) {
		if (Check(key)) {
			return commandTable[key].Excute<T1, T2>(action);
		}
		
		return true;
	}
    public bool Excute<T1, T2, T3>(string key, Action<T1, T2, T3> action) {
        if (Check(key)) {
            return commandTable[key].Excute<T1, T2, T3>(action);
        }

        return true;
    }
    public bool Excute<T1, T2, T3, T4>(string key, Action<T1, T2, T3, T4> action) {
        if (Check(key)) {
            return commandTable[key].Excute<T1, T2, T3, T4>(action);
        }

        return true;
    }

    /// <summary>
    /// 引数ありコマンドの実行(ジェネリック・可変長).
    /// </summary>
    /// <param name="key">登録済みのキーの名前.</param>
    /// <param name="args">実行する引数.</param>
    /// <returns>Commandで発生したイベントの型.</returns>
    public object Excute<T>(string key, params object[] args) {
        // Chosen over the no-argument generic overload only when at least one argument follows the
        // key.
        if (Check(key)) {
            return commandTable[key].Excute<T>(args);
        }

        // Unknown key yields default(T) boxed as object, matching the no-argument generic overload.
        return default(T);
    }

    /// <summary>
    /// 引数ありコマンドの実行(オブジェダクトの取り出し・可変長).
    /// </summary>
    /// <param name="key">登録済みのキーの名前.</param>
    /// <param name="args">実行する引数.</param>
    /// <returns>Commandで発生したイベントの型.</returns>
    public bool Excute(string key, params object[] args) {
        if (Check(key)) {
            return commandTable[key].Excute(args);
        }
		
		return false;
    }

    /// <summary>
    /// Hands the received network result and the two-string callback to the command; returns false
    /// if the key is not registered.
    /// </summary>
    public bool Excute(string key, NetworkPacketProtocol.json_recv_base recvResult, Action<string, string> callBack) {
        if (Check(key)) {
            return commandTable[key].Excute(recvResult, callBack);
        }

        return false;
    }

    /// <summary>
    /// コマンドのインスタンスをゲット.
    /// </summary>
    /// <param name="key">登録済みのキーの名前.</param>
    /// <returns>インスタンス.</returns>
    public Command GetInstance(string key) {
        // Returns the registered command itself, or null when the key is unknown or rejected.
        if (Check(key)) {
            return commandTable[key];
        }

        return null;
    }

    /// <summary>
    /// 登録済みのコマンドの削除.
    /// </summary>
    /// <param name="key">登録済みのキーの名前.</param>
    public void Remove(string key) {
        // Removing a key that is not registered does nothing.
        if (Check(key)) {
            commandTable.Remove(key);
        }
    }

    /// <summary>
    /// 存在のチェック.
    /// </summary>
    /// <param name="key">登録済みのキーの名前.</param>
    /// <returns>true:存在,false.</returns>
    private bool Check(string key) {
        // 初期化の整備されてあるか
        if (commandTable.Count == 0) {
            // An empty table returns false before the key is examined, so every lookup fails until
            // something has been added.
            return false;
        }

        // 正常な値なのか
        if (UtilManager.StringNullCheck(key) == false && commandTable.ContainsKey(key)) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// <para>キーで登録されてあるコマンドの削除.</para>
    /// <para>Cleanを使用してください</para>
    /// </summary>
    [Obsolete("use Clean")]
    public void RemoveAll() {
        // Does exactly what Clean does.
        Clean();
    }

    /// <summary>
    /// 全体のコマンドの整理.
    /// </summary>
    public void Clean() {
        // Empties the table but keeps the dictionary, so Add works again afterwards; GC.Collect
        // then forces a full collection.
        commandTable.Clear();
        GC.Collect();
    }
}

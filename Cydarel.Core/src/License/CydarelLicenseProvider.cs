/*
 * Resolves the license that applies to a requesting type, taking one of four paths depending on
 * whether the license server is online and whether the code runs at design time. Each path caches
 * its result in a separate design or run license and drops that cache when the new type is neither
 * covered by it nor one of its main classes. It then searches up to three sources, matching
 * licenses by the product ID read from the type. Failures are reported by message number through
 * ThrowException, which logs only when exceptions are allowed. A type found among a license's main
 * classes is remembered in _main, and later type checks use it.
 */
using System;
using System.Management;
using System.ComponentModel;
using Cydarel.Core;
using Cydarel.Core.Logging;
using System.Reflection;
using Cydarel.Core.License.Data;

namespace Cydarel.Core.License
{
    /// <summary>
    /// Cydarel のライセンスプロバイダ
    /// </summary>
    internal sealed class CydarelLicenseProvider
    {
        /// <summary>製品名</summary>
        private String _name = null;

        /// <summary>製品バージョン</summary>
        private String _version = null;

        /// <summary>製品ID</summary>
        private String _id = null;

        /// <summary>コンポーネント型のライセンスを要求しているか</summary>
        private bool _isComponent = false;

        /// <summary>ライセンスを持つメインコンポーネント</summary>
        private Type _main = null;


        /// <summary>実行時のライセンス</summary>
        private CydarelLicense _runLicense = null;

        /// <summary>開発時のライセンス</summary>
        private CydarelLicense _designLicense = null;

        
        /// <summary>GetLicense を呼んでいるのが CreateKind() かどうか</summary>
        internal bool _isRequest = false;

        /// <summary>ライセンスの要求したアセンブリ</summary>
        internal Assembly _licensedAssembly = null;



        /// <summary>
        /// Logger obtained once in the constructor; ThrowException writes its fatal entries here.
        /// </summary>
        private Log _log = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CydarelLicenseProvider()
        {
            _log = LogManager.GetLogger(typeof (CydarelLicenseProvider));
        }



        /// <summary>
        /// ライセンスファイルを探す
        /// </summary>
        /// <param name="type">ライセンスを要求したインスタンスの型</param>
        /// <param name="isDesignMode">開発時か</param>
        /// <param name="isServerOnline">ライセンスサーバが起動しているか</param>
        /// <param name="allowExceptions">例外を発生させる場合 true</param>
        /// <returns>Cydarel ライセンスファイル</returns>
        internal CydarelLicense GetLicense(Type type, bool isDesignMode, bool isServerOnline, bool allowExceptions)
        {
            // Takes the cached license at the end of whichever branch runs, so it can be null if
            // no license was found and ThrowException returned normally.
            CydarelLicense result = null;

            // When _isRequest is set, no product info is read and nothing is searched: a fresh
            // MASTER license is returned, and the cached licenses and _main stay as they were.
            if (_isRequest)
            {
                return CreateMaster();
            }

            // Fills the product name, version, ID and component flag from the type. _id is what
            // SearchLicense matches against, and _isComponent relaxes the offline runtime validity
            // check below.
            Helper.ReadProductInfo(type, out _name, out _version, out _id, out _isComponent);

            // 製品情報
            if (Helper.IsProductInfoEmpty(_name, _version, _id))
            {
                // Empty product info is reported as JC 10020; if ThrowException returns, the
                // search below still runs with those empty values.
                ThrowException(allowExceptions, type, "JC 10020");
            }

            if (isServerOnline)
            {
                if (isDesignMode)
                {
                    #region 開発時かつオンラインの場合

                    // Clears the cached design license only when both tests fail: IsTypeValid
                    // rejects this type against the remembered main type, and the type is not one
                    // of the license's main classes. A license kept for another product's type is
                    // therefore looked up again.
                    if (_designLicense != null && 
                        !Helper.IsTypeValid(type, _main, _designLicense) &&
                        !IsMain(type, _designLicense))
                    {
                        _designLicense = null;
                    }

                    // Online design-time search order is the public design license for the name,
                    // version and ID, then design licenses stored in _licensedAssembly if one is
                    // set, then those in the requesting type's own assembly. Each later source is
                    // read only when the earlier ones found nothing.
                    if (_designLicense == null)
                    {
                        // パブリックライセンスを探す
                        _designLicense = Helper.GetDesigntimeLicense(_name, _version, _id);

                        if ((_designLicense == null) && (_licensedAssembly != null))
                        {
                            CydarelLicense[] licenses = Helper.ReadLicense(_licensedAssembly, true);

                            // SearchLicense gives the first entry whose ID equals _id, or null
                            // when the array is null or nothing matches.
                            _designLicense = SearchLicense(licenses);
                        }

                        // 別のアセンブリからパブリックライセンスを探す
                        if (_designLicense == null)
                        {
                            CydarelLicense[] licenses = Helper.ReadLicense(type.Assembly, true);

                            _designLicense = SearchLicense(licenses);
                        }
                    }

                    // A license found nowhere is reported as JC 10019. Otherwise, if this type is
                    // a main class of the license, it becomes _main, so IsTypeValid can judge
                    // later types against it.
                    if (_designLicense == null)
                    {
                        ThrowException(allowExceptions, type, "JC 10019");
                    }
                    else
                    {
                        // メインライセンスかどうか
                        if (IsMain(type, _designLicense))
                        {
                            _main = type;
                        }
                    }

                    // 開発ライセンスは RUNTIME or FULLRUNTIME はありえない
                    if (_designLicense != null && (_designLicense.IsDemoRunTime || _designLicense.IsFullRunTime))
                    {
                        // A design-time lookup must not yield a demo-runtime or full-runtime
                        // license; such a license is reported as JC 10021 but stays cached.
                        ThrowException(allowExceptions, type, "JC 10021");
                    }

                    // The final check repeats the cache test: the license must cover the type
                    // through IsTypeValid or list it as a main class, otherwise JC 10017 is
                    // reported.
                    if (!Helper.IsTypeValid(type, _main, _designLicense) &&
                        !IsMain(type, _designLicense))
                    {
                        ThrowException(allowExceptions, type, "JC 10017");
                    }

                    result = _designLicense;

                    #endregion // 開発時かつオンラインの場合
                }
                else
                {
                    #region 実行時かつオンラインの場合

                    // Applies the design branch's cache rule to the runtime license, which is
                    // cached separately so design and run lookups do not overwrite each other.
                    if (_runLicense != null && 
                        !Helper.IsTypeValid(type, _main, _runLicense) &&
                        !IsMain(type, _runLicense))
                    {
                        _runLicense = null;
                    }

                    // Online runtime search order is Helper.GetRuntimeLicense by product info,
                    // then runtime licenses in _licensedAssembly, then those in the type's own
                    // assembly.
                    if (_runLicense == null)
                    {
                        // ランタイムライセンスを探す
                        _runLicense = Helper.GetRuntimeLicense(_name, _version, _id);

                        if ((_runLicense == null)&& (_licensedAssembly != null))
                        {
                            CydarelLicense[] licenses = Helper.ReadLicense(_licensedAssembly, false);

                            _runLicense = SearchLicense(licenses);
                        }

                        // 別のアセンブリからランタイムライセンスを探す
                        if (_runLicense == null)
                        {
                            CydarelLicense[] licenses = Helper.ReadLicense(type.Assembly, false);

                            _runLicense = SearchLicense(licenses);
                        }
                    }

                    if (_runLicense == null)
                    {
                        // Unlike the design branch, a missing runtime license is reported as JC
                        // 10017, the same number as a type mismatch, and no license-kind check
                        // follows.
                        ThrowException(allowExceptions, type, "JC 10017");
                    }
                    else
                    {
                        // メインライセンスかどうか
                        if (IsMain(type, _runLicense))
                        {
                            _main = type;
                        }
                    }

                    if (!Helper.IsTypeValid(type, _main, _runLicense) &&
                        !IsMain(type, _runLicense))
                    {
                        ThrowException(allowExceptions, type, "JC 10017");
                    }

                    result = _runLicense;

                    #endregion // 実行時かつオンラインの場合
                }
            }
            else
            {
                // オフラインの場合

                if (isDesignMode)
                {
                    #region 開発時かつオフラインの場合

                    if (_designLicense != null && 
                        !Helper.IsTypeValid(type, _main, _designLicense) &&
                        !IsMain(type, _designLicense))
                    {
                        _designLicense = null;
                    }

                    // Offline, the first source is Helper.ReadLicense(true), which takes no
                    // product info; its results are filtered by _id just like the assembly sources
                    // after it.
                    if (_designLicense == null)
                    {
                        // 開発ライセンスを探す
                        _designLicense = SearchLicense(Helper.ReadLicense(true));

                        if ((_designLicense == null) && (_licensedAssembly != null))
                        {
                            CydarelLicense[] licenses = Helper.ReadLicense(_licensedAssembly, true);

                            _designLicense = SearchLicense(licenses);
                        }

                        // 別のアセンブリから開発ライセンスを探す
                        if (_designLicense == null)
                        {
                            _designLicense = SearchLicense(Helper.ReadLicense(type.Assembly, true));
                        }
                    }

                    if (_designLicense == null)
                    {
                        // Offline at design time, a missing license is reported as JC 10021, and a
                        // found license must also pass Helper.IsLicenseValid below or JC 10019 is
                        // reported.
                        ThrowException(allowExceptions, type, "JC 10021");
                    }
                    else
                    {
                        // メインライセンスかどうか
                        if (IsMain(type, _designLicense))
                        {
                            _main = type;
                        }
                    }

                    if (!Helper.IsLicenseValid(_designLicense))
                    {
                        ThrowException(allowExceptions, type, "JC 10019");
                    }

                    if (!Helper.IsTypeValid(type, _main, _designLicense) &&
                        !IsMain(type, _designLicense))
                    {
                        ThrowException(allowExceptions, type, "JC 10017");
                    }

                    result = _designLicense;


                    #endregion // 開発時かつオフラインの場合
                }
                else
                {
                    #region 実行時かつオフラインの場合

                    if (_runLicense!=null && 
                        !Helper.IsTypeValid(type, _main, _runLicense) &&
                        !IsMain(type, _runLicense))
                    {
                        _runLicense = null;
                    }

                    // The offline runtime search mirrors the design one with the false flag:
                    // Helper.ReadLicense(false), then _licensedAssembly, then the type's own
                    // assembly.
                    if (_runLicense == null)
                    {
                        // ランタイムライセンスを探す
                        _runLicense = SearchLicense(Helper.ReadLicense(false));

                        if ((_runLicense == null) && (_licensedAssembly != null))
                        {
                            CydarelLicense[] licenses = Helper.ReadLicense(_licensedAssembly, false);

                            _runLicense = SearchLicense(licenses);
                        }

                        // 別のアセンブリからランタイムライセンスを探す
                        if (_runLicense == null)
                        {
                            _runLicense = SearchLicense(Helper.ReadLicense(type.Assembly, false));
                        }
                    }

                    if (_runLicense == null)
                    {
                        ThrowException(allowExceptions, type, "JC 10017");
                    }
                    else
                    {
                        // メインライセンスかどうか
                        if (IsMain(type, _runLicense))
                        {
                            _main = type;
                        }
                    }

                    // Component products skip the validity check. For example, with _isComponent
                    // true and IsLicenseValid false, nothing is reported here and only the type
                    // check below applies; for non-components the same case gives JC 10018.
                    if (!_isComponent && !Helper.IsLicenseValid(_runLicense))
                    {
                        ThrowException(allowExceptions, type, "JC 10018");
                    }

                    if (!Helper.IsTypeValid(type, _main, _runLicense) &&
                        !IsMain(type, _runLicense))
                    {
                        ThrowException(allowExceptions, type, "JC 10017");
                    }

                    result = _runLicense;

                    #endregion // 実行時かつオフラインの場合
                }
            }

            // Returns the license of the branch taken; the MASTER license was returned earlier if
            // _isRequest was set.
            return result;
        }

        #region 例外オブジェクトを作成し、ログに記録する

        /// <summary>
        /// 例外オブジェクトを作成し、ログに記録する
        /// </summary>
        /// <param name="allowExceptions">例外を発生させる場合は true</param>
        /// <param name="type">ライセンスを要求した Type</param>
        /// <param name="message">エラーメッセージ番号</param>
        private void ThrowException(bool allowExceptions, Type type, String message)
        {
            // GetLicense で例外が発生する場合には、
            // getLicense(Object instance,Type type, bool allowExceptions) で IsValid(Type type) が評価されずに、
            // このクラス内で GetLicense() が評価されてしまう。
            //
            // フォームなどのライセンス取得処理の最後の方で、
            // アセンブリのデータベースに新しいアセンブリが追加される。
            // 次に、ライセンスファイルもらえるのかどうかを確認する処理を CreateKind でするので、
            // GetLicense では、全アプリケーションフォーム情報が登録されたアセンブリのデータベースを持つはずがない。
            //
            // そこで、例外を発生させずに、ライセンスファイルを取得するための、
            // プライベートのフィールドを用意しておいて、このクラス内で使用する。
            CydarelLicenseManager.IsRequest = true;


            // With allowExceptions false, nothing is logged and the caller simply continues. With
            // true, a CydarelLicenseException built from the message number goes to Fatal with the
            // type's short name as its argument, while the manager's IsRequest flag is still true;
            // the flag is reset after this block.
            if(allowExceptions)
            {
                _log.Fatal(new CydarelLicenseException(message), new string[] { type.Name });
            }

            // もとに戻す
            CydarelLicenseManager.IsRequest = false;
        }

        #endregion // 例外オブジェクトを作成し、ログに記録する

        /// <summary>
        /// マスターライセンスを作成する
        /// </summary>
        private CydarelLicense CreateMaster()
        {
            CydarelLicense result = null;

            result = new CydarelLicense();

            // Only the kind is set; every other property keeps the CydarelLicense defaults.
            result.LicenseKind = LicenseKind.MASTER;

            return result;
        }

        /// <summary>
        /// 配列から指定したライセンスを探します
        /// </summary>
        /// <param name="licenses">探すライセンスの入っている配列</param>
        /// <returns>探したライセンス</returns>
        private CydarelLicense SearchLicense(CydarelLicense[] licenses)
        {
            // A null array, null entries and no match all give null. The first match wins, so
            // duplicate IDs within one source resolve to the earliest entry.
            if (licenses != null)
            {
                foreach (CydarelLicense license in licenses)
                {
                    if (license != null && license.ID.CompareTo(_id) == 0)
                    {
                        return license;
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// 現在のアプリケーションのメインであるか
        /// </summary>
        /// <param name="type">コンポーネントの型</param>
        /// <param name="license">CydarelLicense</param>
        /// <returns></returns>
        private bool IsMain(Type type, CydarelLicense license)
        {
            // Compares type.FullName exactly with each ClassName. For example, a type named
            // "App.MainForm" is main only if some ClassInfo holds that same string. A null license
            // gives false.
            if(license!=null)
            {
                foreach(ClassInfo ci in license.MainClasses)
                {
                    if(type.FullName.CompareTo(ci.ClassName)==0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}

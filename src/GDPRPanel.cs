/*
 * Shows the privacy notice and records the player's answer. On Start the panel picks the Chinese
 * or English text from the current language and sets the matching alignment. Either button passes
 * the choice to GameADManager.IniAds and then closes the panel. The panel stays on screen until
 * one of the two buttons is pressed. Two editor menu entries swap the text by hand for previewing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GDPRPanel : BasePanel {
    public Text Text_content;
    private void Start()
    {
        Canvas canvas = GetComponent<Canvas>();
        // Lets this canvas use its own sorting order instead of inheriting the parent's, so the
        // notice can be layered independently of other panels.
        canvas.overrideSorting = true;
        // Any language value whose enum name contains "Chinese" gets the Chinese text; every other
        // language falls back to English.
        if (AppConst.CurLanguage.ToString().Contains("Chinese"))
        {
            Text_content.text = chinese;
            // Chinese text is aligned by glyph geometry and English by font metrics; ShowEN and
            // ShowCN repeat the same pairing so previews match runtime.
            Text_content.alignByGeometry = true;
        }
        else
        {
            Text_content.text = english;
            Text_content.alignByGeometry = false;
        }
    }


    /// <summary>
    /// ContextMenu adds this method to the component's menu in the Unity inspector, so the English
    /// layout can be checked in the editor without changing the language.
    /// </summary>
    [ContextMenu("ShowEN")]
    public void ShowEN()
    {
        Text_content.text = english;
        Text_content.alignByGeometry = false;
    }

    /// <summary>
    /// Editor preview of the Chinese layout, using the same text and alignment as Start does for
    /// Chinese.
    /// </summary>
    [ContextMenu("ShowCN")]
    public void ShowCN()
    {
        Text_content.text = chinese;
        Text_content.alignByGeometry = true;
    }

    public void OnClickedYes()
    {
        // The accept button passes true to IniAds before closing the panel.
        SingletonMono<GameADManager>.instance.IniAds(true);
        ClosePanel();
    }
    public void OnClickedNo()
    {
        // The decline button passes false to the same call, so the ad setup runs in both cases and
        // only the flag differs.
        SingletonMono<GameADManager>.instance.IniAds(false);
        ClosePanel();
    }

    /// <summary>
    /// Chinese notice text, built by concatenating the sections with newlines between headings;
    /// field initializers run before Start, so the text is ready when Start reads it.
    /// </summary>
    string chinese =
        "1.信息的记录\n" +
        "我们收集的数据取决于您与我们互动的背景，您所做的选择，包括您的隐私设置以及您使用的产品和功能。" +
        "我们收集的数据可能包括SDK/API/JS代码版本，浏览器，Internet服务提供商，IP地址，平台，时间戳，应用程序标识符，应用程序版本，应用程序分发渠道，独立设备标识符，iOS广告标识符（IDFA），Android广告主标识符，网卡（MAC）地址和国际移动设备识别码（IMEI）设备型号，终端制造商，终端设备操作系统版本，会话开始/停止时间，语言位置，时区和网络状态（WiFi等），硬盘，CPU和电池使用等。" +
        "\n2.个人数据\n" +
        "产品改进。我们使用数据不断改进我们的产品，包括添加新功能或新功能。" +
        "\n3.个人数据的搜索\n" +
        "我们还与代表我们工作的供应商或代理商共享个人数据，用于本隐私政策中所述的目的。例如，我们雇用提供数据分析服务的公司可能需要收集和访问个人数据以提供这些功能。在这种情况下，这些公司必须遵守我们的数据隐私和安全要求。" +
        "\n4.数据处理的法律依据\n" +
        "出于本隐私政策中规定的目的，我们处理个人数据，如上所述。我们处理个人数据的法律依据包括以下处理：与您签订合同所必需的处理（例如，为您提供您请求的服务以及识别和验证您以便您使用本网站）;必须遵守法律要求（例如，遵守适用的会计规则并向执法部门强制披露）;我们的合法利益所必需的（例如，管理我们与您的关系，确保我们服务的安全性，与您沟通我们的产品和服务）;并基于我们客户的同意（例如，放置某些cookie并与第三方共享您的信息用于广告目的）。" +
        "在某些情况下，您可能需要向我们提供个人数据以进行上述处理，以便我们能够为您提供我们的所有服务，并让您使用我们网站的所有功能。" +
        "\n5.国际个人数据传输" +
        "\n我们的业务可能要求我们将您的个人数据传输到欧洲经济区（“EEA”）以外的国家，包括中华人民共和国或新加坡等国家。我们采取适当措施确保您的个人数据接收者必须遵守保密义务，并采取标准合同条款等措施。" +
        "可以通过联系我们的帮助中心获取这些条款的副本。" +
        "\n6.你的权利\n" +
        "在适用法律的限制下，您有权反对或要求限制处理您的个人数据，并要求访问，纠正，删除和移植您自己的个人数据。" +
        "\n如果您的信息的使用基于同意，您可以随时撤销此同意，而不会在撤销之前影响基于同意的处理合法性。" +
        "请通过privacy@studio.example与我们联系提交申请。" +
        "如果您了解信息的变化或不准确，您应该告知我们这些变更，以便我们的记录可以更新或更正。" +
        "如果您认为我们对您的个人数据的处理违反了适用法律，您可以向监管机构提出投诉。" +
        "只要需要向您提供服务或产品，或者根据适用法律（如税务和会计法律）的要求或许可，我们会保留您的个人数据。";
    /// <summary>
    /// English counterpart with the same six numbered sections; its newlines sit in slightly
    /// different places from the Chinese version, which changes only the line breaks.
    /// </summary>
    string english =
        "1.COLLECTION OF INFORMATION\n" +
        "The data we collect depends on the context of your interactions with us, the choices you make, including your privacy settings, and the products and features you use." +
        "The data we collect can include SDK/API/JS code version, browser, Internet service provider, IP address, platform, timestamp, application identifier, application version, application distribution channel, independent deice identifier, iOS ad identifier(IDFA), Android ad master identifier, network card(MAC) address, and international mobile device identification code(IMEI) The equipment model, the terminal manufacturer, the terminal device operating system version, the session start / stop time, the location of the language, the time zone and the network state(WiFi and so on), the hard disk, the CPU, and the battery use, etc." +
        "\n2.USE OF PERSONAL DATA" +
        "\nProduct Improvement.We use data to continually improve our products, including adding new features or capabilities.\n" +
        "3.SHARING OF PERSONAL DATA" +
        "\nWe also share personal data with vendors or agents working on our behalf for the purposes described in this privacy policy.For example, companies we've hired to provide data analytical services may need collect and access to personal data to provide those functions. In such cases, these companies must abide by our data privacy and security requirements.\n" +
        "4.LEGAL BASIS FOR DATA PROCESSING" +
        "\nWe process Personal Data for the purposes set out in this Privacy Policy, as described above. Our legal basis to process personal data includes processing that is: necessary for the performance of the contract with you (for example, to provide you with the services you request and to identify and authenticate you so you may use the Sites); necessary to comply with legal requirements(for example, to comply with applicable accounting rules and to make mandatory disclosures to law enforcement); necessary for our legitimate interests(for example, to manage our relationship with you, to ensure the security of our services, to communicate with you about our products and services); and based on consent by our customers(for example, to place certain cookies and to share your information with third parties for advertising purposes)." +
        "\nIn some instances, you may be required to provide us with Personal Data for processing as described above, in order for us to be able to provide you all of our services, and for you to use all the features of our Sites." +
        "\n5.INTERNATIONAL TRANSFERS OF PERSONAL DATA\n" +
        "Our business may require us to transfer your Personal Data to countries outside of the European Economic Area(\"EEA\"), including to countries such as the People's Republic of China or Singapore. We take appropriate steps to ensure that recipients of your Personal Data are bound to duties of confidentiality and we implement measures such as standard contractual clauses. A copy of those clauses can be obtained by contacting our Help Center." +
        "\n6.YOUR RIGHTS\n" +
        "Subject to limitations in applicable law, you are entitled to object to or request the restriction of processing of your Personal Data, and to request access to, rectification, erasure and portability of your own Personal Data." +
        "Where the use of your information is based on consent, you can withdraw this consent at any time without affecting the lawfulness of processing based on consent before its withdrawal." +
        "Requests should be submitted by contacting us through privacy@studio.example." +
        "If you are aware of changes or inaccuracies in your information, you should inform us of such changes so that our records may be updated or corrected. You may lodge a complaint with a supervisory authority if you consider that our processing of your Personal Data infringes applicable law." +
        "We retain your Personal Data as long as needed to provide services or products to you, or as required or permitted by applicable laws, such as tax and accounting laws.";
}

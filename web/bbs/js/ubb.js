// UBB工具：发贴页（论坛发贴页模版）的按钮把UBB代码加到 LgS.story 中
function UbbBox(){return document.LgS?document.LgS.story:null;}
function UbbAdd(s){var t=UbbBox();if(!t)return;t.value+=s;t.focus();}
function AddUbb(tag){var t=UbbBox();if(!t)return;var v=prompt('请输入文字：','');if(v!=null&&v!='')UbbAdd('['+tag+']'+v+'[/'+tag+']');}
function AddUbbUrl(){var u=prompt('请输入链接地址：','http://');if(u==null||u==''||u=='http://')return;var v=prompt('请输入链接文字：',u);UbbAdd('[url='+u+']'+(v||u)+'[/url]');}
function AddUbbImg(){var u=prompt('请输入图片地址：','http://');if(u!=null&&u!=''&&u!='http://')UbbAdd('[img]'+u+'[/img]');}

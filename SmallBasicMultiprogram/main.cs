/*
 * Builds a window for turning a set of imported images into one lenticular file. The user imports
 * images, sees them in a scaled preview strip, and adjusts the delay, width and height settings,
 * with width and height optionally linked by aspect ratio. Create then writes a three-line text
 * file containing a header, the settings, and each resized image converted to a string. All state
 * is held in shared static fields. import must run preview before @interface, because @interface
 * and create read imgc, img, imgw, imgh and ratio from preview.
 */
using Microsoft.SmallBasic.Library;
using OskariPrograms.SmallBasic.Library;
using FC;

internal sealed class _SmallBasicProgram
{
  static Primitive version;
  static Primitive gw;
  static Primitive gh;

  //buttons
  static Primitive importb;

  //filepath formattoolbox
  static Primitive path;
  static Primitive format;
  static Primitive files;
  static Primitive i;
  static Primitive imgc;

  static Primitive pwh;//max px width/height of preview
  static Primitive totalw;//(total) uncompressed picture width
  static Primitive maxh;//tallest picture - 2nd mpg
  static Primitive img;
  static Primitive imgh;
  static Primitive imgw;
  static Primitive magperc;//magnification percent
  static Primitive prevx;
  static Primitive ratio;
  static Primitive createb;

  //interface
  static Primitive tbdelay;//delay textbox
  static Primitive tbwidth;//width textbox
  static Primitive tbheight;//height textbox
  static Primitive tbsize_handler;//attach w/h together
  static Primitive cbkar;//keep aspect ratio
  
  //create
  static Primitive delay;//contains default frame delay
  static Primitive width;
  static Primitive height;//contains height or width for image results
  static Primitive loc;//save location
  static Primitive pbar;//progress bar when uncompressing the images
  static Primitive imagedata;
  static Primitive res;
  static Primitive resized;

	/// <summary>
	/// Program s entry point
	/// </summary>
  internal static void _Main()
  {
    version="1.0.1";
    GraphicsWindow.Hide();
    GraphicsWindow.Title="Lenticular 3D Image Creator by PrilaDex";
    gw=640;
    gh=360;
    GraphicsWindow.Width=gw;
    GraphicsWindow.Height=gh;
    GraphicsWindow.BackgroundColor="CornSilk";
    GraphicsWindow.FontSize=10;
    // The hint is centred just below the import button: x=320-75-7=238, y=180-15+32=197, while the
    // button spans y 165–195.
    GraphicsWindow.DrawText(gw/2-150/2-7,gh/2-30/2+32,"Hold CTRL to select multiple files");
    GraphicsWindow.Show();
    importb=FCControls.AddButton(150,30,"Import images");
    FCControls.Move(importb,gw/2-150/2,gh/2-30/2);
    FCControls.RegisterMouseUpEvent(importb,"Import");
    path=Program.Directory+"/";
    // Only written into the settings line by create; images are not converted to it.
    format="jpg";
  }

  internal static void import()
  {
    files=Dialogs.AskForFiles("Images (JPEG,PNG,BMP,GIF,RAW) | *.jpeg; *.jpg; *.png; *.bmp; *.gif; *.raw | All files | *");

    // An empty result means the dialog was cancelled, so the current window stays as it is.
    if(files==""){ 
      //nothing is selected
    } else {
      GraphicsWindow.Clear();
      importb=FCControls.AddButton(150,30,"Import different images");
      // Placed in the bottom-right corner at (490,330) so the preview strip at the top stays
      // clear.
      FCControls.Move(importb,gw-150,gh-30);
      FCControls.RegisterMouseUpEvent(importb,"Import");

      preview();
      @interface();
    }
  }//import

  internal static void preview()
  {
    //image list arrays
    i=1;
    // Swaps each backslash for a forward slash in place; the swap keeps the length unchanged, so i
    // stays valid.
    while(i<=Text.GetLength(files)){
      if(Text.GetSubText(files,i,1)=="\\"){
        files=Text.Append(Text.Append(Text.GetSubText(files,1,i-1),"/"),Text.GetSubTextToEnd(files,i+1));
      }//\ to /
      i+=1;
    }
    // files is read as an array indexed from 0, while img, imgw and imgh start at 1, hence
    // files[i-1].
    imgc=Array.GetItemCount(files);
    pwh=90;
    totalw=0;
    maxh=0;
    i=1;

    while(i<=imgc){
      img[i]=ImageList.LoadImage(files[i-1]);
      imgh[i]=ImageList.GetHeightOfImage(img[i]);
      imgw[i]=ImageList.GetWidthOfImage(img[i]);
      totalw+=imgw[i];
      maxh=Math.Max(maxh,imgh[i]);
      i+=1;
    }
    // Picks the scale that fits the summed width into gw and the tallest image into pwh; three
    // 400x300 images give min(640/1200, 90/300)=0.3, a 360x90 strip.
    magperc=Math.Min(gw/totalw,pwh/maxh);
    prevx=0;
    // The ratio comes from the first image only and is reused by countratio.
    ratio=ImageList.GetWidthOfImage(img[1])/ImageList.GetHeightOfImage(img[1]);
    i=1;
    while(i<=imgc){
      GraphicsWindow.DrawResizedImage(img[i],prevx,0,imgw[i]*magperc,imgh[i]*magperc);
      prevx+=imgw[i]*magperc;
      i+=1;
    }//draw in order on {640wx90hpx screen}
  }//preview

  internal static void @interface()
  {
    GraphicsWindow.BackgroundColor="CornSilk";
    createb=FCControls.AddButton(200,40,"Create Lenticulation");
    FCControls.Move(createb,gw/2-200/2,gh-45);
    FCControls.RegisterMouseUpEvent(createb,"Create");

    //delay setting
    tbdelay=FCControls.AddTextBox(100,25,Math.Round(250/(imgc-1)));
    FCControls.Move(tbdelay,150,110);
    GraphicsWindow.DrawText(10,115,"Default frame time [ms] :");

    //width setting
    tbwidth=FCControls.AddTextBox(100,25,Math.Min(imgw[1],1280));
    FCControls.Move(tbwidth,150,155);
    GraphicsWindow.DrawText(10,160,"Lenticulation width [px] :");
    FCControls.RegisterKeyUpEvent(tbwidth,"CountRatio");

    //height setting
    tbheight=FCControls.AddTextBox(100,25,Math.Min(imgh[1],imgh[1]/imgw[1]*1280));
    FCControls.Move(tbheight,150,200);
    GraphicsWindow.DrawText(10,205,"Lenticulation height [px] :");
    FCControls.RegisterKeyUpEvent(tbheight,"CountRatio");
    // Maps each textbox to "w" or "h" so countratio can tell which box raised the event.
    tbsize_handler[tbheight]="h";
    tbsize_handler[tbwidth]="w";

    //keep aspect ratio check
    cbkar=FCControls.AddCheckBox("Keep aspect ratio");
    FCControls.Move(cbkar,150,230);
    FCControls.SetChecked(cbkar,true);
  }//interface

  internal static void create()
  {
    delay=FCControls.GetText(tbdelay);
    width=FCControls.GetText(tbwidth);
    height=FCControls.GetText(tbheight);

    loc=FCDialogs.AskForSaveLocation2(".lent");
    if(loc==""){
    } else {
      // Drops the last four characters and appends "lent", so "b.jpeg" becomes "b.lent" and
      // "a.lent" is unchanged.
      loc=Text.GetSubText(loc,1,Text.GetLength(loc)-4)+"lent";
      File.DeleteFile(loc);
      //.lent files are basically text document files.
      //prepare progress bar
      pbar=FCControls.AddProgressBar(gw,90,0);

      //text1
      File.WriteLine(loc,1,"Lenticular 3D Image - Created by Lenticular 3D Image Creator (by PrilaDex) v"+version+" on "+Clock.Date+" by "+OperatingSystem.UserName+" on "+Hardware.CPUName);
      File.WriteLine(loc,2,"lentversion=1;defaultframetime="+delay+";width="+width+";height="+height+";format="+format+";");
      FCControls.SetText(pbar,20);
      
      imagedata="";
      i=1;
      while(i<=imgc){
        // Retries every 100 ms until the call returns something other than "FAILED".
        while(true){
          resized=PictureTools.ResizeImage(img[i],width,height);
          if(resized!="FAILED") break;
          Program.Delay(100);
        }
        while(true){
          res=PictureTools.ConvertImageToString(resized);
          if(res!="FAILED") break;//when image conversion fails it gives "FAILED" as a response
          Program.Delay(100);
        }
        // The fixed separator follows every image, including the last one.
        imagedata=imagedata+res+"xxxxxxxxxxBelvoNor";
        // After the header, the remaining 75 points are spread over the images; four images give
        // 38.75, 57.5, 76.25 and 95.
        FCControls.SetText(pbar,20+i/imgc*75);
        i+=1;
      }
      File.WriteLine(loc,3,imagedata);
      FCControls.SetText(pbar,100);
      Program.Delay(100);
      FCControls.Remove(pbar);
    }
  }//create

  internal static void countratio()
  {
    if(FCControls.GetChecked(cbkar)){
      if(tbsize_handler[FCControls.LastEventSource]=="w"){
        // Editing the width recomputes the height: ratio 1.5 and width 600 give 400.
        FCControls.SetText(tbheight,Math.Round(FCControls.GetText(tbwidth)/ratio));
      } else {
        FCControls.SetText(tbwidth,Math.Round(FCControls.GetText(tbheight)*ratio));
      }
    }
  }//check aspect ratio
}
